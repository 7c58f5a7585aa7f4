/// <summary>
/// Keeps the level_41 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_41 : CSVReader
{
	private static volatile level_41 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_41 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_41();
				}
				_instance.Load("level_41");
			}
		}
		return _instance;
	}
}
