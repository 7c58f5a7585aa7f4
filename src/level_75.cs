/// <summary>
/// Keeps the level_75 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_75 : CSVReader
{
	private static volatile level_75 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_75 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_75();
				}
				_instance.Load("level_75");
			}
		}
		return _instance;
	}
}
