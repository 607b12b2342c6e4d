// The game server stand-in's master data (the game's tables that a game's server hands out): a small made-up
// data file, MasterData.json, with a key per table that ParameterManager.LoadParameterByNetworkSync reads and a
// list of rows under each, their columns the fields of the game's *Param class. Texts are message ids; the
// "message" table gives them plain English texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	public static class MasterData
	{
		private static readonly string s_text = _Read();
		private static readonly Dictionary<string, List<Dictionary<string, object>>> s_tables = _Parse(s_text);

		/// <summary>The data's version (the start of the file's SHA-256): it changes when the data does.</summary>
		public static readonly string Version = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s_text)), 0, 4).ToLowerInvariant();

		/// <summary>The rows of a table (integers as long, other numbers as double, texts as string); none for a table the data does not hold.</summary>
		public static List<Dictionary<string, object>> Rows(string table)
		{
			return s_tables.TryGetValue(table, out List<Dictionary<string, object>> rows) ? rows : new List<Dictionary<string, object>>();
		}

		/// <summary>
		/// The answer to api/client_data/list_info as GameNetwork.DecompressResponse reads it: the JSON object
		/// {"master_version": ..., "table": [rows], ...}, gzipped, then Base64.
		/// </summary>
		public static string ListInfo()
		{
			Dictionary<string, object> answer = new Dictionary<string, object> { ["master_version"] = Version };
			foreach (KeyValuePair<string, List<Dictionary<string, object>>> table in s_tables)
			{
				answer[table.Key] = table.Value;
			}
			using (MemoryStream packed = new MemoryStream())
			{
				using (GZipStream gzip = new GZipStream(packed, CompressionLevel.Optimal))
				{
					gzip.Write(JsonSerializer.SerializeToUtf8Bytes(answer));
				}
				return Convert.ToBase64String(packed.ToArray());
			}
		}

		private static string _Read()
		{
			using (Stream stream = typeof(MasterData).Assembly.GetManifestResourceStream("MasterData.json"))
			using (StreamReader reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		private static Dictionary<string, List<Dictionary<string, object>>> _Parse(string text)
		{
			Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>();
			using (JsonDocument document = JsonDocument.Parse(text))
			{
				foreach (JsonProperty table in document.RootElement.EnumerateObject())
				{
					List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
					foreach (JsonElement row in table.Value.EnumerateArray())
					{
						Dictionary<string, object> columns = new Dictionary<string, object>();
						foreach (JsonProperty column in row.EnumerateObject())
						{
							JsonElement value = column.Value;
							columns[column.Name] = value.ValueKind != JsonValueKind.Number ? value.GetString()
								: value.TryGetInt64(out long integer) ? (object)integer : value.GetDouble();
						}
						rows.Add(columns);
					}
					tables[table.Name] = rows;
				}
			}
			return tables;
		}
	}
}
