/// <summary>
/// Keeps the level_76 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_76 : CSVReader
{
	private static volatile level_76 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_76 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_76();
				}
				_instance.Load("level_76");
			}
		}
		return _instance;
	}
}
