/// <summary>
/// Keeps the level_73 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_73 : CSVReader
{
	private static volatile level_73 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_73 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_73();
				}
				_instance.Load("level_73");
			}
		}
		return _instance;
	}
}
