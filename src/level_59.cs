/// <summary>
/// Keeps the level_59 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_59 : CSVReader
{
	private static volatile level_59 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_59 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_59();
				}
				_instance.Load("level_59");
			}
		}
		return _instance;
	}
}
