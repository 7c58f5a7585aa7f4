/// <summary>
/// Keeps the level_43 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_43 : CSVReader
{
	private static volatile level_43 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_43 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_43();
				}
				_instance.Load("level_43");
			}
		}
		return _instance;
	}
}
