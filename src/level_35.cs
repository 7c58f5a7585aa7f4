/// <summary>
/// Keeps the level_35 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_35 : CSVReader
{
	private static volatile level_35 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_35 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_35();
				}
				_instance.Load("level_35");
			}
		}
		return _instance;
	}
}
