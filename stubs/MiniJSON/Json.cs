// Stand-in for MiniJSON (the single-file JSON reader/writer for Unity): Json.Deserialize and Json.Serialize, handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	/// <summary>
	/// Reads JSON into the shapes the callers cast to: objects as Dictionary&lt;string, object&gt;,
	/// arrays as List&lt;object&gt;, integers as long, other numbers as double, strings, bools and null.
	/// </summary>
	public static class Json
	{
		/// <summary>
		/// Parses a JSON text. Returns null for null or for text that is not JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}

			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return _ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes an object as JSON text: dictionaries as objects, lists as arrays, numbers, strings,
		/// bools and null; anything else as the string of its ToString().
		/// </summary>
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					_Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object _ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> table = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated key keeps its last value.
					table[property.Name] = _ToObject(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				List<object> array = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					array.Add(_ToObject(item));
				}
				return array;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				string raw = element.GetRawText();
				long integer;
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out integer))
				{
					return integer;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		private static void _Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					_Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
				{
					_Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is char)
			{
				writer.WriteStringValue(value.ToString());
			}
			else if (value is float)
			{
				writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is int || value is uint || value is long || value is sbyte
				|| value is byte || value is short || value is ushort || value is ulong)
			{
				writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else if (value is double || value is decimal)
			{
				writer.WriteRawValue(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
