/// <summary>
/// Keeps the level_64 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_64 : CSVReader
{
	private static volatile level_64 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_64 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_64();
				}
				_instance.Load("level_64");
			}
		}
		return _instance;
	}
}
