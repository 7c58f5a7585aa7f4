/// <summary>
/// Keeps the level_50 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_50 : CSVReader
{
	private static volatile level_50 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_50 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_50();
				}
				_instance.Load("level_50");
			}
		}
		return _instance;
	}
}
