/// <summary>
/// Keeps the level_5 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_5 : CSVReader
{
	private static volatile level_5 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_5 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_5();
				}
				_instance.Load("level_5");
			}
		}
		return _instance;
	}
}
