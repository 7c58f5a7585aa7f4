/// <summary>
/// Keeps the level_52 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_52 : CSVReader
{
	private static volatile level_52 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_52 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_52();
				}
				_instance.Load("level_52");
			}
		}
		return _instance;
	}
}
