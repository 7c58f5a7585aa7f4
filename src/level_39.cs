/// <summary>
/// Keeps the level_39 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_39 : CSVReader
{
	private static volatile level_39 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_39 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_39();
				}
				_instance.Load("level_39");
			}
		}
		return _instance;
	}
}
