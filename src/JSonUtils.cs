/*
 * Converts Hashtable and IList trees to JSON text and parses JSON text back into Hashtable,
 * ArrayList and primitive values using Boomlagoon.JSON. The two serializers call each other for
 * nested values, and so do the two deserializers. Strings go through EscapeString on the way out
 * and UnEscapeString on the way in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;

/* 네트워크 통신을 위한 유틸 함수
 */
public class JSonUtils : MonoBehaviour {

	/* 
     * Hashtable문법을 json 문자열로 리턴
	 */
	public static string HashtableToJSONString(Hashtable hashtable) {
		List<string> jsonPairs = new List<string>();
		// hashtable들을 알파벳순으로 정렬한 후 key들을 가져옴
		IEnumerable<string> keys = hashtable.Keys.Cast<string>().OrderBy(item=>item);
		foreach(string key in keys) {
			string jsonPair = "\"" + key + "\":";

			var value = hashtable[key];
			if (value == null) {
				jsonPairs.Add(jsonPair + "null");
			} else if (value is Hashtable) {
				jsonPairs.Add(jsonPair + HashtableToJSONString(value as Hashtable));
			} else if (value is IList) {
				jsonPairs.Add(jsonPair + ListToJSONString(value as IList));
			} else if (value is string) {
				jsonPairs.Add(jsonPair + "\"" + EscapeString(value as string) + "\"");
			} else if (JSonUtils.IsNumeric(value)) {
				jsonPairs.Add(jsonPair + value.ToString());
			} else if (value is bool) {
				// Boolean ToString gives True or False, so it is lowered to match JSON literals.
				jsonPairs.Add(jsonPair + value.ToString().ToLower());
			}
		}

		return "{" + String.Join(",", jsonPairs.ToArray()) + "}";
	}
	
	// IList를 json 문자열로 리턴
	public static string ListToJSONString(IList list) {
		List<string> jsonPairs = new List<string>();
		// Elements of unmatched types are dropped rather than written as null, so the output array
		// can be shorter than the list.
		foreach(var value in list) {
			if (value == null) {
				jsonPairs.Add("null");
			} else if (value is Hashtable) {
				jsonPairs.Add(HashtableToJSONString(value as Hashtable));
			} else if (value is IList) {
				jsonPairs.Add(ListToJSONString(value as IList));
			} else if (value is string) {
				jsonPairs.Add("\"" + EscapeString(value as string) + "\"");
			} else if (JSonUtils.IsNumeric(value)) {
				jsonPairs.Add(value.ToString());
			} else if (value is bool) {
				jsonPairs.Add(value.ToString().ToLower());
			}
		}

		return "[" + string.Join(",", jsonPairs.ToArray()) + "]";
	}

	// 문자열 Escape
	public static string EscapeString(string s) {
		// The backslash is doubled first so that backslashes added by later replacements are not
		// doubled again (a"b becomes a\"b). The &gt; and &lt; entities are turned back into angle
		// brackets.
		return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("&gt;", ">").Replace("&lt;", "<");
	}
 
	// 숫자 타입인지 아닌지 리턴
	public static bool IsNumeric(object temp) {
		// Only Int32, float and double count as numbers; other numeric types fall through.
		return temp is Int32 || temp is float || temp is Double;
	}
 
	// json string 을 Hashtable으로 리턴
	public static Hashtable JSONStringToHashtable(string jsonString) {
		JSONObject jsonObject = JSONObject.Parse(jsonString);
		if (jsonObject == null) {
			// A reply that does not parse yields null instead of an empty table.
			return null;
		}
		return JSONObjectToHashtable(jsonObject);
	}
 
	//JSONObject를 Hashtable으로 바꿔줌
	public static Hashtable JSONObjectToHashtable(JSONObject jsonObject) {
		Hashtable hashtable = new Hashtable();
		foreach(KeyValuePair<String, JSONValue> pair in jsonObject) {
			if (pair.Value.Type == JSONValueType.Null) {
				hashtable.Add(pair.Key, null);
			} else if (pair.Value.Type == JSONValueType.Object) {
				// Nested objects and arrays are converted recursively, so the result holds only
				// Hashtable, ArrayList, string, number, bool or null values.
				hashtable.Add(pair.Key, JSonUtils.JSONObjectToHashtable(pair.Value.Obj));
			} else if (pair.Value.Type == JSONValueType.Array) {
				hashtable.Add(pair.Key, JSonUtils.JSONArrayToList(pair.Value.Array));
			} else if (pair.Value.Type == JSONValueType.String) {
				hashtable.Add(pair.Key, JSonUtils.UnEscapeString(pair.Value.Str));
			} else if (pair.Value.Type == JSONValueType.Number) {
				hashtable.Add(pair.Key, pair.Value.Number);
			} else if (pair.Value.Type == JSONValueType.Boolean) {
				hashtable.Add(pair.Key, pair.Value.Boolean);
			}
		}
		return hashtable;
	}
   
	//JSONArray를 List로 바꿔줌
	public static IList JSONArrayToList(JSONArray jsonArray) {
		List<Boomlagoon.JSON.JSONValue> jsonValues = jsonArray.ToList<Boomlagoon.JSON.JSONValue>();
        ArrayList list = new ArrayList();
        foreach (var pair in jsonValues) {
			if (pair.Type == Boomlagoon.JSON.JSONValueType.Null) {
				// A JSON null keeps its slot, so indexes match the source array.
				list.Add(null);
			} else if (pair.Type == Boomlagoon.JSON.JSONValueType.Object) {
				list.Add(JSonUtils.JSONObjectToHashtable(pair.Obj));
			} else if (pair.Type == Boomlagoon.JSON.JSONValueType.Array) {
				list.Add(JSonUtils.JSONArrayToList(pair.Array));
			} else if (pair.Type == Boomlagoon.JSON.JSONValueType.String) {
				list.Add(JSonUtils.UnEscapeString(pair.Str));
			} else if (pair.Type == Boomlagoon.JSON.JSONValueType.Number) {
				list.Add(pair.Number);
			} else if (pair.Type == Boomlagoon.JSON.JSONValueType.Boolean) {
				list.Add(pair.Boolean);
			}
		}
		return list;
	}

	// 문자열 UnEscape
	public static string UnEscapeString(string s) {
		// Reverses the JSON escapes for backslash, quote, newline and carriage return; \"hi\"
		// becomes "hi".
		return s.Replace("\\\\", "\\").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\r", "\r");
	}
}
