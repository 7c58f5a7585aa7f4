/// <summary>
/// Keeps the level_44 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_44 : CSVReader
{
	private static volatile level_44 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_44 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_44();
				}
				_instance.Load("level_44");
			}
		}
		return _instance;
	}
}
