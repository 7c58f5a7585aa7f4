/// <summary>
/// Keeps the level_8 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_8 : CSVReader
{
	private static volatile level_8 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_8 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_8();
				}
				_instance.Load("level_8");
			}
		}
		return _instance;
	}
}
