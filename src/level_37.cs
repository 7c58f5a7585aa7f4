/// <summary>
/// Keeps the level_37 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_37 : CSVReader
{
	private static volatile level_37 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_37 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_37();
				}
				_instance.Load("level_37");
			}
		}
		return _instance;
	}
}
