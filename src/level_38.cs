/// <summary>
/// Keeps the level_38 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_38 : CSVReader
{
	private static volatile level_38 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_38 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_38();
				}
				_instance.Load("level_38");
			}
		}
		return _instance;
	}
}
