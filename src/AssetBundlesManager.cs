/*
 * Keeps a single live component instance that swaps NGUI reference atlases and fonts for versions
 * from a downloaded asset bundle. Start first loads every prefab under the Atlas and Fonts
 * resource folders, then starts the coroutine that builds the platform URL, waits for the cache,
 * and downloads the bundle or reads it from cache. For each loaded atlas or font, the coroutine
 * looks up an asset whose name has "ref" replaced by the resolution tag and points the reference's
 * replacement at it. Update logs download progress while a request exists.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class AssetBundlesManager : MonoBehaviour {

	private WWW www;
	private string url = "https://dev.appserver.example/upload/assetbundles/app2/$platform_assetbundles.unity3d";
	private string resolutionType = "SD";
	public GameObject[] referenceAtlas;
	public GameObject[] fonts;

	public static AssetBundlesManager Instance{ get; private set; }

	void Awake()
	{
		if(Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
		}
		
		Instance = this;

	}

	// Use this for initialization
	void Start () {

		referenceAtlas = Resources.LoadAll("Atlas", typeof(GameObject)).Cast<GameObject>().ToArray();
		fonts = Resources.LoadAll("Fonts", typeof(GameObject)).Cast<GameObject>().ToArray();
		// Starting the coroutine by string requires this text to match the method name exactly, so
		// renaming LoadAssetBundles without changing it stops the loading.
		Instance.StartCoroutine("LoadAssetBundles");

	}

	void Update()
	{
		if(www != null)
		{
			Debug.Log("www.progress: " + www.progress);
		}
	}

	/// <summary>
	/// iPhone and Android get their own names; every other platform, macOS included, falls to
	/// "standalonewindows".
	/// </summary>
	private string GetPlatform()
	{
		string platform = "";
		switch(Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			platform = "iphone";
			break;
		case RuntimePlatform.Android:
			platform = "android";
			break;
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			platform = "standalonewindows";
			break;
		default:
			platform = "standalonewindows";
			break;
		}
		return platform;
	}

	private IEnumerator LoadAssetBundles()
	{
		// The field itself is rewritten, so a second run would find no "$platform" placeholder
		// left to replace.
		url = url.Replace("$platform", GetPlatform());
		Debug.Log("url:" + url);
		int version = 0;
		
		// A miss for this URL and version clears the entire cache, not only this one entry.
		if(!Caching.IsVersionCached(url, version))
			Caching.ClearCache();

		while(!Caching.ready)
		{
			yield return null;
		}
		
		www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;

		// On error the coroutine stops before any replacement is assigned, so the reference
		// atlases and fonts stay in use.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("WWW....Error:" + www.error);
			yield break;
		}
		else
		{
			Debug.Log("WWW....OK:" + www.assetBundle);
		}

		AssetBundle assetBundle = www.assetBundle;

		foreach (GameObject item in referenceAtlas) {
			UIAtlas uiAtlas = item.GetComponent<UIAtlas>();

			// Every "ref" in the name is replaced, so "Main_ref" becomes "Main_SD", and
			// "refUI_ref" becomes "SDUI_SD".
			string atlasName = uiAtlas.name.Replace("ref", resolutionType);   
			Debug.Log("atlasName:" + atlasName);
			GameObject obj = assetBundle.LoadAsset(atlasName, typeof(GameObject)) as GameObject;
			Debug.Log("replaceAtlas:" + (obj == null));
			// A name missing from the bundle makes obj null, and that atlas is left as it is.
			if (obj == null)
				continue;
			uiAtlas.replacement = obj.GetComponent<UIAtlas>();
		}


		foreach (GameObject item in fonts) {
			UIFont uiFont = item.GetComponent<UIFont>();
			
			string fontName = uiFont.name.Replace("ref", resolutionType);   
			Debug.Log("fontName:" + fontName);
			GameObject obj = assetBundle.LoadAsset(fontName, typeof(GameObject)) as GameObject;
			if (obj == null)
				continue;
			uiFont.replacement = obj.GetComponent<UIFont>();
		}
		// Unloading with false frees the bundle but keeps already loaded assets, so the
		// replacement references stay valid.
		assetBundle.Unload (false);

	}
}
