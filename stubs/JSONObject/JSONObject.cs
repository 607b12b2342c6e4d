// Stand-in for JSONObject (the Defective Studios JSON class that ships with SocketIO for Unity): a JSON tree with AddField/GetField and ToString, parsed and written through System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// One JSON value. An object keeps its fields in the order they were added, repeats included.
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
		BOOL,
	}

	public Type type = Type.NULL;
	public string str;
	public long i;
	public bool b;

	private double m_number;
	private bool m_useInt;
	private List<JSONObject> m_list;
	private List<string> m_keys;

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY)
		{
			m_list = new List<JSONObject>();
		}
		if (t == Type.OBJECT)
		{
			m_keys = new List<string>();
		}
	}

	/// <summary>
	/// An object whose fields are the dictionary's entries, each a string.
	/// </summary>
	public JSONObject(Dictionary<string, string> dic) : this(Type.OBJECT)
	{
		foreach (KeyValuePair<string, string> pair in dic)
		{
			m_keys.Add(pair.Key);
			m_list.Add(_CreateString(pair.Value));
		}
	}

	/// <summary>
	/// Parses JSON text; text that is not JSON gives a NULL value.
	/// </summary>
	public JSONObject(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				_Set(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			type = Type.NULL;
			m_list = null;
			m_keys = null;
		}
	}

	public void AddField(string name, int val)
	{
		AddField(name, (long)val);
	}

	public void AddField(string name, long val)
	{
		JSONObject number = new JSONObject(Type.NUMBER);
		number.i = val;
		number.m_number = val;
		number.m_useInt = true;
		AddField(name, number);
	}

	public void AddField(string name, bool val)
	{
		JSONObject value = new JSONObject(Type.BOOL);
		value.b = val;
		AddField(name, value);
	}

	/// <summary>
	/// Appends a field. A value that is not an object becomes an empty object first.
	/// </summary>
	public void AddField(string name, JSONObject obj)
	{
		if (type != Type.OBJECT)
		{
			type = Type.OBJECT;
			m_list = new List<JSONObject>();
			m_keys = new List<string>();
		}
		m_keys.Add(name);
		m_list.Add(obj ?? new JSONObject());
	}

	/// <summary>
	/// The first field of that name, or null when there is none or this is not an object.
	/// </summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
		{
			return null;
		}
		int index = m_keys.IndexOf(name);
		return index < 0 ? null : m_list[index];
	}

	public override string ToString()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				_Write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static JSONObject _CreateString(string value)
	{
		JSONObject obj = new JSONObject(value == null ? Type.NULL : Type.STRING);
		obj.str = value;
		return obj;
	}

	private void _Set(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			type = Type.OBJECT;
			m_list = new List<JSONObject>();
			m_keys = new List<string>();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				JSONObject child = new JSONObject();
				child._Set(property.Value);
				m_keys.Add(property.Name);
				m_list.Add(child);
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			m_list = new List<JSONObject>();
			foreach (JsonElement item in element.EnumerateArray())
			{
				JSONObject child = new JSONObject();
				child._Set(item);
				m_list.Add(child);
			}
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = element.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			m_number = element.GetDouble();
			m_useInt = element.GetRawText().IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out i);
			if (!m_useInt)
			{
				i = (long)m_number;
			}
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = element.GetBoolean();
			break;
		default:
			type = Type.NULL;
			break;
		}
	}

	private void _Write(Utf8JsonWriter writer)
	{
		switch (type)
		{
		case Type.OBJECT:
			writer.WriteStartObject();
			for (int n = 0; n < m_list.Count; n++)
			{
				writer.WritePropertyName(m_keys[n]);
				m_list[n]._Write(writer);
			}
			writer.WriteEndObject();
			break;
		case Type.ARRAY:
			writer.WriteStartArray();
			foreach (JSONObject item in m_list)
			{
				item._Write(writer);
			}
			writer.WriteEndArray();
			break;
		case Type.STRING:
			writer.WriteStringValue(str);
			break;
		case Type.NUMBER:
			if (m_useInt)
			{
				writer.WriteNumberValue(i);
			}
			else
			{
				writer.WriteRawValue(m_number.ToString("R", CultureInfo.InvariantCulture));
			}
			break;
		case Type.BOOL:
			writer.WriteBooleanValue(b);
			break;
		default:
			writer.WriteNullValue();
			break;
		}
	}
}
