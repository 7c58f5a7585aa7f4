/// <summary>
/// Keeps the level_34 CSV table as a lazy singleton; the first Instance call builds and loads it
/// under a lock.
/// </summary>
public class level_34 : CSVReader
{
	private static volatile level_34 _instance = null;

	private static readonly object lockHelper = new object();

	public static level_34 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new level_34();
				}
				_instance.Load("level_34");
			}
		}
		return _instance;
	}
}
