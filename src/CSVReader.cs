/*
 * Turns a comma-separated text asset from Unity Resources into string rows keyed by column name.
 * Load runs Read, which fills DataList in file order, and then RefreshDataDic, which indexes those
 * rows by their first-column value in Datadic; lookups need Load to have run first. Index getters
 * read the list, while by-id getters read the dictionary and turn any miss into "-1".
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSVReader
{
	/// <summary>
	/// Splits on commas followed by an even number of quotes, so a,"b,c",d gives a, "b,c" and d,
	/// with the quotes kept.
	/// </summary>
	private static string SPLIT_RE = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";

	/// <summary>
	/// Two-character endings are tried first so that CRLF counts as one break, not two.
	/// </summary>
	private static string LINE_SPLIT_RE = "\\r\\n|\\n\\r|\\n|\\r";

	private string m_fileName = "";

	private string[] m_keys;

	private List<Dictionary<string, string>> m_dataList = new List<Dictionary<string, string>>();

	private Dictionary<string, Dictionary<string, string>> m_datadic = new Dictionary<string, Dictionary<string, string>>();

	public Dictionary<string, Dictionary<string, string>> Datadic
	{
		get
		{
			return m_datadic;
		}
	}

	public List<Dictionary<string, string>> DataList
	{
		get
		{
			return m_dataList;
		}
	}

	public CSVReader()
	{
	}

	public CSVReader(string fileName)
	{
		Load(fileName);
	}

	/// <summary>
	/// The first row with a given id wins; later duplicates only log an error.
	/// </summary>
	public void RefreshDataDic()
	{
		m_datadic.Clear();
		for (int i = 0; i < m_dataList.Count; i++)
		{
			Dictionary<string, string> dictionary = m_dataList[i];
			string key = m_keys[0];
			string value = "-1";
			dictionary.TryGetValue(key, out value);
			Dictionary<string, string> value2;
			if (m_datadic.TryGetValue(value, out value2))
			{
				Debug.LogError(m_fileName + " " + key + "   " + value + "  have added");
			}
			else
			{
				m_datadic.Add(value, dictionary);
			}
		}
	}

	public void Load(string fileName)
	{
		m_fileName = fileName;
		Read(m_fileName);
		RefreshDataDic();
	}

	/// <summary>
	/// Only appends to DataList, so a repeated Load adds the rows again; a missing or non-text
	/// asset changes nothing.
	/// </summary>
	private void Read(string file)
	{
		if (Resources.Load(file) is TextAsset textAsset)
		{
			string[] array = Regex.Split(textAsset.text, LINE_SPLIT_RE);
			if (array.Length <= 1)
			{
				return;
			}
			string[] array2 = (m_keys = Regex.Split(array[1], SPLIT_RE));
			for (int i = 2; i < array.Length; i++)
			{
				string[] array3 = Regex.Split(array[i], SPLIT_RE);
				// Empty lines, such as a trailing one, split to a single empty field and are
				// dropped.
				if (array3.Length != 0 && !(array3[0] == ""))
				{
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					for (int j = 0; j < array2.Length && j < array3.Length; j++)
					{
						string value = array3[j];
						dictionary[array2[j]] = value;
					}
					m_dataList.Add(dictionary);
				}
			}
		}
	}

	public void PrintData()
	{
	}

	public int num()
	{
		return m_dataList.Count;
	}

	public int keynum()
	{
		return m_keys.Length;
	}

	/// <summary>
	/// An index past the end gives ""; a missing column gives null, since TryGetValue clears its
	/// out value.
	/// </summary>
	public string get(int dataIdx, string typeName)
	{
		string value = "";
		if (m_dataList.Count > dataIdx)
		{
			m_dataList[dataIdx].TryGetValue(typeName, out value);
		}
		return value;
	}

	public int getInt(int dataIdx, string typeName)
	{
		return int.Parse(get(dataIdx, typeName));
	}

	public float getFloat(int dataIdx, string typeName)
	{
		return float.Parse(get(dataIdx, typeName), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Gives "-1" when nothing is loaded, when the id or column is missing, or when the cell is
	/// empty.
	/// </summary>
	public string getById(string id, string typeName)
	{
		if (m_keys == null)
		{
			return "-1";
		}
		m_datadic.TryGetValue(id, out var value);
		string value2 = "-1";
		value?.TryGetValue(typeName, out value2);
		if (string.IsNullOrEmpty(value2))
		{
			value2 = "-1";
		}
		return value2;
	}

	/// <summary>
	/// A failed parse gives -1, the same result as a cell holding -1.
	/// </summary>
	public int getIntById(string id, string typeName)
	{
		string byId = getById(id, typeName);
		int result = -1;
		try
		{
			result = int.Parse(byId);
		}
		catch
		{
		}
		return result;
	}

	public float getFloatById(string id, string typeName)
	{
		string byId = getById(id, typeName);
		float result = -1f;
		try
		{
			result = float.Parse(byId, CultureInfo.InvariantCulture);
		}
		catch
		{
			Debug.Log(id + " " + typeName + " " + result);
		}
		return result;
	}

	public string[] getArrayById(string id, string typeName)
	{
		string byId = getById(id, typeName);
		if (byId == "-1")
		{
			return new string[0];
		}
		return byId.Split('|');
	}

	/// <summary>
	/// Needs exactly three pipe-separated parts, e.g. "0.5|1|2" gives (0.5, 1, 2); any other count
	/// gives Vector3.zero.
	/// </summary>
	public Vector3 GetVect3ById(string id, string typeName)
	{
		string[] arrayById = getArrayById(id, typeName);
		if (arrayById.Length == 3)
		{
			return new Vector3(float.Parse(arrayById[0], CultureInfo.InvariantCulture), float.Parse(arrayById[1], CultureInfo.InvariantCulture), float.Parse(arrayById[2], CultureInfo.InvariantCulture));
		}
		return Vector3.zero;
	}
}
