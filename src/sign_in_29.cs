public class sign_in_29 : CSVReader
{
	private static volatile sign_in_29 _instance = null;

	private static readonly object lockHelper = new object();

	public static sign_in_29 Instance()
	{
		if (_instance == null)
		{
			lock (lockHelper)
			{
				if (_instance == null)
				{
					_instance = new sign_in_29();
				}
				// Reads the sign_in_29 table here; once _instance is set, later calls skip this.
				_instance.Load("sign_in_29");
			}
		}
		return _instance;
	}
}
