/// <summary>
/// Keeps the level_62 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_62 : CSVReader
{
	private static volatile level_62 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_62 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_62();
				}
				_instance.Load("level_62");
			}
		}
		return _instance;
	}
}
