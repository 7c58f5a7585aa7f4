/// <summary>
/// Keeps the level_46 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_46 : CSVReader
{
	private static volatile level_46 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_46 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_46();
				}
				_instance.Load("level_46");
			}
		}
		return _instance;
	}
}
