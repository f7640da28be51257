// Stand-in for the MiniJSON plug-in: Json.Deserialize hands on to System.Text.Json and returns objects as
// Dictionary<string, object>, arrays as List<object>, whole numbers as long and other numbers as double.
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using var document = JsonDocument.Parse(json);
			return Read(document.RootElement);
		}

		static object Read(JsonElement e) => e.ValueKind switch
		{
			JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value)),
			JsonValueKind.Array => e.EnumerateArray().Select(Read).ToList(),
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Number => e.TryGetInt64(out var whole) ? whole : e.GetDouble(),
			JsonValueKind.True => true,
			JsonValueKind.False => false,
			_ => null,
		};
	}
}
