// Stand-in for Boomlagoon JSON's JSONObject: parses JSON text (tokenised by Newtonsoft.Json) and enumerates its key/value pairs in order.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// Unlike Boomlagoon's JSONObject, this one has no lookup by key, no indexer and no typed
    /// getters, so its pairs can only be enumerated.
    /// </summary>
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        readonly List<KeyValuePair<string, JSONValue>> pairs = new List<KeyValuePair<string, JSONValue>>();

        // Null when the text is not a JSON object.
        public static JSONObject Parse(string jsonString)
        {
            if (string.IsNullOrEmpty(jsonString)) return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(jsonString)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                    return JToken.ReadFrom(reader) is JObject obj ? From(obj) : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JSONObject From(JObject obj)
        {
            JSONObject result = new JSONObject();
            foreach (JProperty property in obj.Properties())
                result.pairs.Add(new KeyValuePair<string, JSONValue>(property.Name, JSONValue.From(property.Value)));
            return result;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return pairs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
