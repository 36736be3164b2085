// Stand-in for Boomlagoon JSON's JSONArray: the values of a JSON array in order.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// Unlike Boomlagoon's JSONArray, the values here can only be enumerated, with no indexer.
    /// </summary>
    public class JSONArray : IEnumerable<JSONValue>
    {
        readonly List<JSONValue> values = new List<JSONValue>();

        internal static JSONArray From(JArray array)
        {
            JSONArray result = new JSONArray();
            foreach (JToken item in array) result.values.Add(JSONValue.From(item));
            return result;
        }

        public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
