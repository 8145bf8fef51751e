// Stand-in for SimpleJSON's JSONNode: Parse hands the text to System.Text.Json (no caller reads the result).
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node) { this.node = node; }

        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
    }
}
