/// <summary>
/// Keeps the level_51 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_51 : CSVReader
{
	private static volatile level_51 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_51 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_51();
				}
				_instance.Load("level_51");
			}
		}
		return _instance;
	}
}
