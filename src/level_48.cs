/// <summary>
/// Keeps the level_48 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_48 : CSVReader
{
	private static volatile level_48 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_48 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_48();
				}
				_instance.Load("level_48");
			}
		}
		return _instance;
	}
}
