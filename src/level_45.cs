/// <summary>
/// Keeps the level_45 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_45 : CSVReader
{
	private static volatile level_45 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_45 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_45();
				}
				_instance.Load("level_45");
			}
		}
		return _instance;
	}
}
