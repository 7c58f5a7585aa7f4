/// <summary>
/// Keeps the level_53 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_53 : CSVReader
{
	private static volatile level_53 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_53 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_53();
				}
				_instance.Load("level_53");
			}
		}
		return _instance;
	}
}
