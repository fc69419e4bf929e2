/*
 * Keeps a list of longs in PlayerPrefs as one comma-joined string, e.g. [3, 7] as "3,7", which Get
 * splits and parses back.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorePrefArrayLong
{
	public static List<long> Get(string key)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			return new List<long>();
		}
		// Dropping empty entries lets an empty list, saved as "", read back as empty.
		string[] sIdList = PlayerPrefs.GetString(key, "0").Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		List<long> idList = new List<long>(sIdList.Length);
		foreach(string s in sIdList)
		{
			// Throws if an entry is not a valid long.
			idList.Add(long.Parse(s));
		}
		return idList;
	}

	public static void Save(string key, List<long> value)
	{
		List<string> svalue = new List<string>(value.Count);
		foreach(long l in value)
		{
			svalue.Add(l.ToString());
		}
		PlayerPrefs.SetString(key, string.Join(",",svalue.ToArray()));
	}
}
