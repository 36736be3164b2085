// Stand-in for Boomlagoon JSON's JSONValue: one JSON value and its kind.
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public bool Boolean { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }

        internal static JSONValue From(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return new JSONValue { Type = JSONValueType.Object, Obj = JSONObject.From((JObject)token) };
                case JTokenType.Array: return new JSONValue { Type = JSONValueType.Array, Array = JSONArray.From((JArray)token) };
                case JTokenType.Integer:
                case JTokenType.Float: return new JSONValue { Type = JSONValueType.Number, Number = (double)token };
                case JTokenType.Boolean: return new JSONValue { Type = JSONValueType.Boolean, Boolean = (bool)token };
                case JTokenType.Null:
                case JTokenType.Undefined: return new JSONValue { Type = JSONValueType.Null };
                default: return new JSONValue { Type = JSONValueType.String, Str = (string)token };
            }
        }
    }
}
