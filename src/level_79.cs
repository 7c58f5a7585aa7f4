/// <summary>
/// Keeps the level_79 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_79 : CSVReader
{
	private static volatile level_79 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_79 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_79();
				}
				_instance.Load("level_79");
			}
		}
		return _instance;
	}
}
