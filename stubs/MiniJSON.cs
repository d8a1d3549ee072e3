// Stand-in for the MiniJSON plugin: Json.Deserialize hands the parsing on to System.Text.Json and returns
// Dictionary<string, object>, List<object>, string, long, double, bool or null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument d = JsonDocument.Parse(json)) { return Convert(d.RootElement); }
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e) => e.ValueKind switch
		{
			JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
			JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Number => e.TryGetInt64(out long l) ? l : e.GetDouble(),
			JsonValueKind.True => true,
			JsonValueKind.False => false,
			_ => null
		};
	}
}
