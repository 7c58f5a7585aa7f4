/// <summary>
/// Keeps the level_40 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_40 : CSVReader
{
	private static volatile level_40 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_40 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_40();
				}
				_instance.Load("level_40");
			}
		}
		return _instance;
	}
}
