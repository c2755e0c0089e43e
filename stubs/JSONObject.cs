// Stand-in for the "JSONObject" JSON DOM library for Unity: the members that GMSData and GalrarexWrapper use; parsing and printing go through Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Holds a JSON value as a tree. Parsing reads the text into a Newtonsoft JToken and converts it
/// recursively. An OBJECT keeps each field name in keys and its value at the same index in list.
/// print converts the tree back, writing whole numbers below 1e15 as integers. Numbers are held as
/// float, so parsed values keep only single precision.
/// </summary>
public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public Type type = Type.NULL;
	/// <summary>Values of an OBJECT (in the order of keys) or the elements of an ARRAY.</summary>
	public List<JSONObject> list;
	/// <summary>Field names of an OBJECT.</summary>
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY)
		{
			list = new List<JSONObject>();
			keys = new List<string>();
		}
	}

	/// <summary>Parses JSON text; text that is not JSON gives a NULL object.</summary>
	public JSONObject(string json)
	{
		JToken token;
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json ?? string.Empty));
			reader.DateParseHandling = DateParseHandling.None;
			reader.FloatParseHandling = FloatParseHandling.Double;
			token = JToken.ReadFrom(reader);
		}
		catch (JsonException)
		{
			return;
		}
		FromToken(token);
	}

	JSONObject(JToken token)
	{
		FromToken(token);
	}

	void FromToken(JToken token)
	{
		switch (token.Type)
		{
		case JTokenType.Object:
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach (JProperty p in ((JObject)token).Properties())
			{
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JTokenType.Array:
			type = Type.ARRAY;
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach (JToken t in (JArray)token)
			{
				list.Add(new JSONObject(t));
			}
			break;
		case JTokenType.Integer:
		case JTokenType.Float:
			type = Type.NUMBER;
			n = token.Value<float>();
			break;
		case JTokenType.Boolean:
			type = Type.BOOL;
			b = token.Value<bool>();
			break;
		case JTokenType.Null:
		case JTokenType.Undefined:
			type = Type.NULL;
			break;
		default:
			type = Type.STRING;
			str = token.Value<string>();
			break;
		}
	}

	public void Add(JSONObject obj)
	{
		list.Add(obj);
	}

	public void AddField(string name, JSONObject obj)
	{
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, string val)
	{
		JSONObject obj = new JSONObject(val == null ? Type.NULL : Type.STRING);
		obj.str = val;
		AddField(name, obj);
	}

	public void AddField(string name, int val)
	{
		JSONObject obj = new JSONObject(Type.NUMBER);
		obj.n = val;
		AddField(name, obj);
	}

	/// <summary>The value of the first field with this name, or null.</summary>
	public JSONObject GetField(string name)
	{
		if (keys == null)
		{
			return null;
		}
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	JToken ToToken()
	{
		switch (type)
		{
		case Type.OBJECT:
			JObject o = new JObject();
			for (int i = 0; i < list.Count; i++)
			{
				o[keys[i]] = list[i].ToToken();
			}
			return o;
		case Type.ARRAY:
			JArray a = new JArray();
			foreach (JSONObject e in list)
			{
				a.Add(e.ToToken());
			}
			return a;
		case Type.NUMBER:
			if (n == (float)System.Math.Floor(n) && System.Math.Abs(n) < 1e15f)
			{
				return new JValue((long)n);
			}
			return new JValue(double.Parse(n.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
		case Type.BOOL:
			return new JValue(b);
		case Type.STRING:
			return new JValue(str);
		default:
			return JValue.CreateNull();
		}
	}

	/// <summary>Compact JSON text.</summary>
	public string print()
	{
		return ToToken().ToString(Formatting.None);
	}

	public override string ToString()
	{
		return print();
	}
}
