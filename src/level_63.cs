/// <summary>
/// Keeps the level_63 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_63 : CSVReader
{
	private static volatile level_63 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_63 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_63();
				}
				_instance.Load("level_63");
			}
		}
		return _instance;
	}
}
