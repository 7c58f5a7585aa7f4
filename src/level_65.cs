/// <summary>
/// Keeps the level_65 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_65 : CSVReader
{
	private static volatile level_65 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_65 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_65();
				}
				_instance.Load("level_65");
			}
		}
		return _instance;
	}
}
