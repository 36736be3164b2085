/*
 * Returns the FakeWords strings of the first entry whose KeyWord equals the argument, joined with
 * '/', or null when no entry matches. The JSON asset is parsed on the first call, and its entry
 * list is cached in static fields.
 */
using UnityEngine;

using System.Collections;
using System.Linq;

public class FakeWordsDictionary {
    const char SEPARATOR = '/';
    static string jSonDictionary;
    static ArrayList fakeList;

    public static int maxLength = 5;
    public static string FakeWords(string keyWord){
	
		if(fakeList == null){
			jSonDictionary = ((TextAsset)Resources.Load("JSonData/FakeWordsDictionary", typeof(TextAsset))).text;
			fakeList = JSonUtils.JSONStringToHashtable (jSonDictionary) ["dictionary"] as ArrayList;
		}

		foreach(Hashtable hash in fakeList){
			if(hash["KeyWord"].Equals(keyWord)){
				string[] values = (hash["FakeWords"] as ArrayList).ToArray(typeof(string)) as string[];
				values.ShuffleArray();
                return string.Join(SEPARATOR + "", values);
			}
		}

		return null;
	}
}
