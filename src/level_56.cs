/// <summary>
/// Keeps the level_56 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_56 : CSVReader
{
	private static volatile level_56 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_56 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_56();
				}
				_instance.Load("level_56");
			}
		}
		return _instance;
	}
}
