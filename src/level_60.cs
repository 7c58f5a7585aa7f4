/// <summary>
/// Keeps the level_60 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_60 : CSVReader
{
	private static volatile level_60 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_60 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_60();
				}
				_instance.Load("level_60");
			}
		}
		return _instance;
	}
}
