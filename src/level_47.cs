/// <summary>
/// Keeps the level_47 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_47 : CSVReader
{
	private static volatile level_47 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_47 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_47();
				}
				_instance.Load("level_47");
			}
		}
		return _instance;
	}
}
