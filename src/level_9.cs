/// <summary>
/// Keeps the level_9 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_9 : CSVReader
{
	private static volatile level_9 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_9 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_9();
				}
				_instance.Load("level_9");
			}
		}
		return _instance;
	}
}
