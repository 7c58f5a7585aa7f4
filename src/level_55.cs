/// <summary>
/// Keeps the level_55 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_55 : CSVReader
{
	private static volatile level_55 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_55 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_55();
				}
				_instance.Load("level_55");
			}
		}
		return _instance;
	}
}
