/// <summary>
/// Keeps the level_4 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_4 : CSVReader
{
	private static volatile level_4 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_4 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_4();
				}
				_instance.Load("level_4");
			}
		}
		return _instance;
	}
}
