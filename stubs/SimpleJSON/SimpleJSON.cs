// A stand-in for SimpleJSON, the outside JSON library that the scripts read with (no registry serves it),
// on System.Text.Json: only the members that the scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;

		public JSONNode(JsonElement element) => this.element = element;

		// On an object, [int] gives the value at that place, as on an array.
		public JSONNode this[int index] => new JSONNode(element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().ElementAt(index).Value : element[index]);
		public JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? new JSONNode(value) : null;
		public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.EnumerateObject().Count();
		public IEnumerable<string> Keys => element.EnumerateObject().Select(p => p.Name);
		public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
		public float AsFloat => float.Parse(Value, CultureInfo.InvariantCulture);

		public static implicit operator string(JSONNode node) => node?.Value;
		public override string ToString() => Value;
	}

	public static class JSON
	{
		public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
	}
}
