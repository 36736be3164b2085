// Stand-in for JsonFx (Pathfinding.Serialization.JsonFx): reads and writes objects as JSON through Newtonsoft.Json, enums by name as JsonFx does.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        // Empty text gives the type's default (null for classes).
        public static T Deserialize<T>(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? default(T) : JsonConvert.DeserializeObject<T>(value, JsonWriter.Settings);
        }
    }

    public static class JsonWriter
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            DateParseHandling = DateParseHandling.None,
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }
    }
}
