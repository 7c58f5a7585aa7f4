/// <summary>
/// Keeps the level_6 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_6 : CSVReader
{
	private static volatile level_6 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_6 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_6();
				}
				_instance.Load("level_6");
			}
		}
		return _instance;
	}
}
