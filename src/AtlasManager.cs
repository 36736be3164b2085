/*
 * Picks a resolution tier from the larger screen side, downloads that tier's bundle, and points
 * each reference atlas at the bundle's matching atlas. Unlike the other manager, the newest
 * instance survives and the older one is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AtlasManager : MonoBehaviour {

	public UIAtlas[] referenceAtlas;
	private string resolutionType;

	public static AtlasManager Instance{ get; private set; }

	void Awake()
	{
		if(Instance != null && Instance != this)
		{
			Destroy(Instance.gameObject);
		}
		
		Instance = this;

		resolutionType = GetResolution();
		Instance.StartCoroutine("LoadAssetBundles");
	}
	
	private string GetResolution()
	{
		
		// Limits come from the Description attributes of ResolutionType, parsed as ints; a member
		// with no Description returns its own name, which int.Parse cannot parse, so it throws.
		float resolution = Mathf.Max (Screen.width, Screen.height);
		
		if (resolution > int.Parse(ResolutionType.SD.Attribute())) {
			return ResolutionType.HD.Name ();
		
		} else if (resolution <= int.Parse(ResolutionType.SD.Attribute()) && resolution > int.Parse(ResolutionType.LD.Attribute())) {
			
			return ResolutionType.SD.Name ();
			
		} else {
			
			return ResolutionType.LD.Name ();
			
		}
		
	}

	private IEnumerator LoadAssetBundles()
	{
		string url = "https://files.appserver.example/UnityAssetBundles/App/AssetBundle1/iphone__xx.unity3d";
		// The tier is lowercased into the file name, so HD turns "__xx" into "__hd".
		url = url.Replace("__xx", "__" + resolutionType.ToLower());
		int version = 3;

		if(!Caching.IsVersionCached(url, version))
			Caching.ClearCache();

		while(!Caching.ready)
		{
			yield return null;
		}
		
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		
		yield return www;

		// A download error or an empty bundle ends the coroutine, leaving every atlas on its
		// reference.
		AssetBundle assetBundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
		if (assetBundle == null)
			yield break;

		foreach (UIAtlas item in referenceAtlas) {
			string atlasName = item.name.Replace("ref", resolutionType);   
		
			GameObject obj = assetBundle.LoadAsset(atlasName, typeof(GameObject)) as GameObject;
		
			if (obj == null)
				continue;
			item.replacement = obj.GetComponent<UIAtlas>();
		}

		assetBundle.Unload (false);

	}

}
