/// <summary>
/// Keeps the level_58 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_58 : CSVReader
{
	private static volatile level_58 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_58 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_58();
				}
				_instance.Load("level_58");
			}
		}
		return _instance;
	}
}
