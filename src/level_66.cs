/// <summary>
/// Keeps the level_66 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_66 : CSVReader
{
	private static volatile level_66 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_66 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_66();
				}
				_instance.Load("level_66");
			}
		}
		return _instance;
	}
}
