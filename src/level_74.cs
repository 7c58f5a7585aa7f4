/// <summary>
/// Keeps the level_74 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_74 : CSVReader
{
	private static volatile level_74 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_74 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_74();
				}
				_instance.Load("level_74");
			}
		}
		return _instance;
	}
}
