// Stand-in for SimpleJSON's JSONNode: Parse hands the text to System.Text.Json; a node gives its children by key and its text as Value.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node) { this.node = node; }

        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }

        // A missing key gives null.
        public JSONNode this[string aKey]
        {
            get { return node is JsonObject o && o[aKey] != null ? new JSONNode(o[aKey]) : null; }
        }

        public string Value
        {
            get { return node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString(); }
        }
    }
}
