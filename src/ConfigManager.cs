/*
 * Lazily creates and caches one CSVReader per type name by invoking that type's static Instance
 * method through reflection.
 */
using System;
using System.Collections;

public class ConfigManager
{
	private static Hashtable csvCache = new Hashtable();
	
	public static CSVReader GetCsvData(string csvfile)
	{
		CSVReader readData = csvCache[csvfile] as CSVReader;
		if (readData == null)
		{
			Type ty = Type.GetType(csvfile);
			readData = ty.GetMethod("Instance").Invoke(ty,null) as CSVReader;
			csvCache.Add(csvfile,readData);
		}
		return readData;
	}
}
