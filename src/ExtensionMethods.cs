/*
 * Gathers extension helpers: enum name and Description lookup, NGUI button enable and disable,
 * in-place shuffles, lookups in Hashtable and IDictionary that return a default when a key is
 * missing or null, and Arabic text shaping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using ArabicSupport;

public static class ExtensionMethods
{
	/// <summary>
	/// One clock-seeded generator is shared by the int array and List shuffles; the object array
	/// shuffle uses UnityEngine.Random instead.
	/// </summary>
	private static System.Random _random = new System.Random((int)DateTime.Now.Ticks);

	public static string Name(this System.Enum e)
	{
		return e.ToString();
	}

	/// <summary>
	/// For a combined flags value, ToString gives "A, B", which matches no member, so the text
	/// itself is returned.
	/// </summary>
	public static string Attribute(this System.Enum e) {
		var member = e.GetType ().GetMember (e.ToString ());
		if (member != null && member.Length > 0) {
			var att = member[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
			if(att != null && att.Length > 0)
				return (att[0] as DescriptionAttribute).Description;
		}
		return e.ToString ();
	}

	/// <summary>
	/// Enable fades the button to opaque white over 0.15 seconds, while Disable sets a grey
	/// disabled color before turning it off.
	/// </summary>
	public static void Enable (this UIButton button)	{
		button.isEnabled = true;
		TweenColor.Begin(button.gameObject, 0.15f, new Color(1f, 1f, 1f, 1f));
	}

	public static void Disable (this UIButton button)	{
		button.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		button.isEnabled = false;
	}

	/// <summary>
	/// Swaps each slot with a random slot from i to the end; Range excludes its int maximum, and an
	/// empty array does nothing.
	/// </summary>
	public static void ShuffleArray(this object[] array) {
		for (int i = 0; i < array.Length; i++)
		{
			object var = array[i];
			int randomIndex = UnityEngine.Random.Range (i, array.Length);
			array [i] = array [randomIndex];
			array [randomIndex] = var;
		}
	}

	public static void ShuffleArray(this int[] array) {
		for (int i = 0; i < array.Length; i++)
		{
			int var = array[i];
			int randomIndex = _random.Next(i, array.Length);
			array [i] = array [randomIndex];
			array [randomIndex] = var;
		}
	}

	/// <summary>
	/// Walks backwards, swapping index n with a random k from 0 to n, so lists shorter than two
	/// stay unchanged.
	/// </summary>
	public static void ShuffleArray<T>(this List<T> list)
	{
		var n = list.Count;
		while (n > 1) {
			n--;
			var k = _random.Next(n + 1);
			var value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	/// <summary>
	/// A missing key and a null value both return defValue; any other value is cast, so a boxed
	/// long read as int throws InvalidCastException.
	/// </summary>
	public static T get<T>(this Hashtable hs, string key, T defValue = default(T)) {
		if (!hs.ContainsKey(key)) {
			return defValue;
		} else {
			if(hs[key] == null)
				return defValue;
			else
				return (T)hs[key];
		}
	}
	
	public static object getObject(this Hashtable hs, string key, object defValue) {
		if (!hs.ContainsKey(key)) {
			return defValue;
		} else {
			if(hs[key] == null)
				return defValue;
			else
				return hs[key];
		}
	}
	
	/// <summary>
	/// A string default picks this non-generic overload, which calls ToString, so a stored 5 comes
	/// back as "5".
	/// </summary>
	public static string get(this Hashtable hs, string key, string defValue) {
		if (!hs.ContainsKey(key)) {
			return defValue;
		} else {
			if(hs[key] == null)
				return defValue;
			else
				return hs[key].ToString();
		}
	}
	
	/// <summary>
	/// Null or empty input returns "" without calling ArabicFixer.
	/// </summary>
	public static string ConvertToArabic(this string text) {
		if (! string.IsNullOrEmpty (text)) {

			return ArabicFixer.Fix (text, false, false);
		} else {
			return "";
		}
	}
	
	/// <summary>
	/// Same contract as the Hashtable versions, using Contains to test for the key.
	/// </summary>
	public static T get<T>(this IDictionary dic, string key, T defValue = default(T)) {
		if (!dic.Contains(key)) {
			return defValue;
		} else {
			if(dic[key] == null)
				return defValue;
			else
				return (T)dic[key];
		}
	}
	
	public static string get(this IDictionary dic, string key, string defValue) {
		if (!dic.Contains(key)) {
			return defValue;
		} else {
			if(dic[key] == null)
				return defValue;
			else
				return dic[key].ToString();
		}
	}
}
