/// <summary>
/// Keeps the level_72 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_72 : CSVReader
{
	private static volatile level_72 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_72 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_72();
				}
				_instance.Load("level_72");
			}
		}
		return _instance;
	}
}
