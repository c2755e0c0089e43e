using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds save values as key/value pairs, each value stored in memory only in Cryptography.Encrypt
/// form and decrypted on every read.
/// </summary>
public class IData
{
	private Dictionary<string, string > dataList = new Dictionary<string, string >();
	private Dictionary<string, string > stringDataList = new Dictionary<string, string>();


	// for Data
	public IData()
	{
		
	}

	// use Key
	public int GetData(string key)
	{
		string strData = string.Empty;	
		// An absent key returns 0, so a stored 0 and a missing key read the same.
		dataList.TryGetValue(key, out strData);
		if (dataList.ContainsKey(key))
		{
			return Convert.ToInt32(Cryptography.Decrypt(strData));	//	decrypt
		}
		return 0;
	}
	public void SetData(string key, int value)
	{
		if (!dataList.ContainsKey(key))
		{
			//	encrypt
			dataList.Add(key, Cryptography.Encrypt(value.ToString()));
		}
		else
		{
			//	encrypt
			dataList[key] = Cryptography.Encrypt(value.ToString());
		}
	}

	// for String
	public void SetString(string key, string value)
	{
		if (!stringDataList.ContainsKey(key))
		{
			stringDataList.Add(key, Cryptography.Encrypt(value));	// encrypt
		}
		else
		{
			stringDataList[key] = Cryptography.Encrypt(value);	// encrypt
		}
	}

	public string GetString(string key)
	{
		if (stringDataList.ContainsKey(key))
		{
			return Cryptography.Decrypt(stringDataList[key]);
		}
		// Unlike GetData, a missing string key gives null rather than an empty value.
		return null;
	}

	/// <summary>
	/// The line format is "key,value" with one entry per line; the whole text is itself encrypted
	/// once more on top.
	/// </summary>
	protected bool ParseStringToSaveData(string dataString)
	{
		if (dataString == null || dataString.Length < 1)
		{
			Debug.Log("DATA PARSE ERROR");
			return false;
		}
		// Entries are merged into the current maps, so keys missing from the file keep the values
		// set before parsing.
		dataString = Cryptography.Decrypt(dataString);

		StringReader reader = new StringReader(dataString);
		string[] strArr = new string[2];
		string line = null;
		int tmpInt = 0;
		
		while (( line = reader.ReadLine() ) != null)
		{
			// Only the first comma separates key from value, so "NAME,a,b" loads as "a,b".
			strArr = line.Split(new char[] { ',' }, 2);
			if (strArr.Length < 2)
				continue;
				
			// A value that parses as an int lands in the int map, unless its key is a string entry
			// already (the defaults set before parsing), so a string value such as "123" stays a string.
			if (!stringDataList.ContainsKey(strArr[0]) && Int32.TryParse(strArr[1], out tmpInt))	// check whether int value(also exists data value)
			{
				if (dataList.ContainsKey(strArr[0]))
				{
					dataList[strArr[0]] = Cryptography.Encrypt(tmpInt.ToString());	// encrypt
				}
				else
				{
					dataList.Add(strArr[0], Cryptography.Encrypt(tmpInt.ToString()));	// encrypt
				}
			}
			else
			{
				if (stringDataList.ContainsKey(strArr[0]))
				{
					stringDataList[strArr[0]] = Cryptography.Encrypt(strArr[1]);	// encrypt
				}
				else
				{
					stringDataList.Add(strArr[0], Cryptography.Encrypt(strArr[1]));	// encrypt
				}
			}
		}
		
		return true;
	}

	protected string ExportSaveData()
	{
		StringBuilder tempBuilder = new StringBuilder(10000);
		string str = ",";
		
		foreach(KeyValuePair<string, string> entry in dataList)
		{
			// KEY
			tempBuilder.Append(entry.Key);
			// VALUE
			tempBuilder.Append(str);
			// Int entries are written before string entries; parsing does not depend on this
			// order.
			tempBuilder.Append(Convert.ToInt32(Cryptography.Decrypt(entry.Value)));
			// NEW LINE
			tempBuilder.Append("\n");
		}
		
		foreach(KeyValuePair<string, string> entry in stringDataList)
		{
				// KEY
			tempBuilder.Append(entry.Key);
				// VALUE
			tempBuilder.Append(str);
			tempBuilder.Append(Cryptography.Decrypt(entry.Value));
				// NEW LINE
			tempBuilder.Append("\n");
		}
		
		// The whole export is encrypted as one block, which ParseStringToSaveData undoes before
		// reading lines.
		return Cryptography.Encrypt(tempBuilder.ToString());
	}
}
