/// <summary>
/// Keeps the level_7 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_7 : CSVReader
{
	private static volatile level_7 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_7 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_7();
				}
				_instance.Load("level_7");
			}
		}
		return _instance;
	}
}
