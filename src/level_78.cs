/// <summary>
/// Keeps the level_78 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_78 : CSVReader
{
	private static volatile level_78 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_78 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_78();
				}
				_instance.Load("level_78");
			}
		}
		return _instance;
	}
}
