/// <summary>
/// Keeps the level_80 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_80 : CSVReader
{
	private static volatile level_80 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_80 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_80();
				}
				_instance.Load("level_80");
			}
		}
		return _instance;
	}
}
