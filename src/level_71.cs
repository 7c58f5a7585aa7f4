/// <summary>
/// Keeps the level_71 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_71 : CSVReader
{
	private static volatile level_71 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_71 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_71();
				}
				_instance.Load("level_71");
			}
		}
		return _instance;
	}
}
