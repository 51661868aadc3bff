// Stand-in for SimpleJSON: the part of its JSONNode that the game reads, on System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }

    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element) => this.element = element;

        public JSONNode this[int index] => new JSONNode(element[index]);

        public JSONNode this[string key] => element.TryGetProperty(key, out var value) ? new JSONNode(value) : null;

        /// <summary>
        /// Objects give 0 here, unlike SimpleJSON, where an object's Count is its number of keys.
        /// </summary>
        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        public string Value => element.ToString();
    }
}
