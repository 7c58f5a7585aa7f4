/// <summary>
/// Keeps the level_67 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_67 : CSVReader
{
	private static volatile level_67 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_67 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_67();
				}
				_instance.Load("level_67");
			}
		}
		return _instance;
	}
}
