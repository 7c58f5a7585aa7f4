/// <summary>
/// Keeps the level_36 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_36 : CSVReader
{
	private static volatile level_36 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_36 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_36();
				}
				_instance.Load("level_36");
			}
		}
		return _instance;
	}
}
