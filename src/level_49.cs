/// <summary>
/// Keeps the level_49 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_49 : CSVReader
{
	private static volatile level_49 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_49 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_49();
				}
				_instance.Load("level_49");
			}
		}
		return _instance;
	}
}
