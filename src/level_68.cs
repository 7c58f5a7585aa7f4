/// <summary>
/// Keeps the level_68 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_68 : CSVReader
{
	private static volatile level_68 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_68 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_68();
				}
				_instance.Load("level_68");
			}
		}
		return _instance;
	}
}
