/// <summary>
/// Keeps the level_42 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_42 : CSVReader
{
	private static volatile level_42 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_42 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_42();
				}
				_instance.Load("level_42");
			}
		}
		return _instance;
	}
}
