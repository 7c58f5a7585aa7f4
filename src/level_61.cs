/// <summary>
/// Keeps the level_61 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_61 : CSVReader
{
	private static volatile level_61 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_61 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_61();
				}
				_instance.Load("level_61");
			}
		}
		return _instance;
	}
}
