/// <summary>
/// Keeps the level_70 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_70 : CSVReader
{
	private static volatile level_70 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_70 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_70();
				}
				_instance.Load("level_70");
			}
		}
		return _instance;
	}
}
