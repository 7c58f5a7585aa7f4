/// <summary>
/// Keeps the level_57 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_57 : CSVReader
{
	private static volatile level_57 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_57 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_57();
				}
				_instance.Load("level_57");
			}
		}
		return _instance;
	}
}
