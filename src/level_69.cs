/// <summary>
/// Keeps the level_69 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_69 : CSVReader
{
	private static volatile level_69 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_69 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_69();
				}
				_instance.Load("level_69");
			}
		}
		return _instance;
	}
}
