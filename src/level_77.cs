/// <summary>
/// Keeps the level_77 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_77 : CSVReader
{
	private static volatile level_77 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_77 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_77();
				}
				_instance.Load("level_77");
			}
		}
		return _instance;
	}
}
