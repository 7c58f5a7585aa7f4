/// <summary>
/// Keeps the level_54 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_54 : CSVReader
{
	private static volatile level_54 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_54 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_54();
				}
				_instance.Load("level_54");
			}
		}
		return _instance;
	}
}
