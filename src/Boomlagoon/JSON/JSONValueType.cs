/*
 * Lists the six kinds a JSON value can take, one member each.
 */
namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
