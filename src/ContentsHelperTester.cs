/*
 * Drives ContentsHelper with a fixed batch of three products. It subscribes to the finish and
 * error events, then builds each product as a Hashtable holding an id, a version string, a list of
 * content file addresses and one archive address. All three go to DownloadProducts in a single
 * call. Progress is then invoked every 0.1 s, but it and both handlers have empty bodies, so the
 * run only starts the downloads and receives the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContentsHelperTester : MonoBehaviour {
	
	void Start () {
		
		// Handlers are attached before DownloadProducts, so events raised from that call reach
		// them.
		ContentsHelper.OnDownloadFinished += OnDownloadFinished;
		ContentsHelper.OnError += OnError;
		
		List<string> urlStrings1 = new List<string>();
		urlStrings1.Add("https://files.contents.example/Englider3d/Network/mp3/1.mp3");
		urlStrings1.Add("https://files.contents.example/Englider3d/Network/mp3/2.mp3");
		urlStrings1.Add("https://files.contents.example/Englider3d/Network/mp3/3.mp3");
		urlStrings1.Add("https://files.contents.example/Englider3d/Network/mp3/9.mp3");
		
		List<string> urlStrings2 = new List<string>();
		urlStrings2.Add("https://files.contents.example/Englider3d/Network/mp3/4.mp3");
		urlStrings2.Add("https://files.contents.example/Englider3d/Network/mp3/5.mp3");
		urlStrings2.Add("https://files.contents.example/Englider3d/Network/mp3/6.mp3");
		urlStrings2.Add("https://files.contents.example/Englider3d/Network/mp3/7.mp3");
		urlStrings2.Add("https://files.contents.example/Englider3d/Network/mp3/8.mp3");
		
		// This list repeats files from the first two lists, so one file can belong to several
		// products.
		List<string> urlStrings3 = new List<string>();
		urlStrings3.Add("https://files.contents.example/Englider3d/Network/mp3/1.mp3");
		urlStrings3.Add("https://files.contents.example/Englider3d/Network/mp3/2.mp3");
		urlStrings3.Add("https://files.contents.example/Englider3d/Network/mp3/3.mp3");
		urlStrings3.Add("https://files.contents.example/Englider3d/Network/mp3/7.mp3");
		urlStrings3.Add("https://files.contents.example/Englider3d/Network/mp3/8.mp3");
		
		// Each product pairs its individual files with one archive address. Versions are strings,
		// and the third product's is not numeric.
		Hashtable productInfo_01 = new Hashtable();
		productInfo_01["product_id"] = "id_0001";
		productInfo_01["product_version"] = "888";
		productInfo_01["product_contents"] = urlStrings1;
		productInfo_01["product_url"] = "https://files.contents.example/Englider3d/Network/zip/id_0001.zip";
		
		Hashtable productInfo_02 = new Hashtable();
		productInfo_02["product_id"] = "id_0002";
		productInfo_02["product_version"] = "999";
		productInfo_02["product_contents"] = urlStrings2;
		productInfo_02["product_url"] = "https://files.contents.example/Englider3d/Network/zip/id_0002.zip";
		
		Hashtable productInfo_03 = new Hashtable();
		productInfo_03["product_id"] = "id_0003";
		productInfo_03["product_version"] = "xxx";
		productInfo_03["product_contents"] = urlStrings3;
		productInfo_03["product_url"] = "https://files.contents.example/Englider3d/Network/zip/id_0003.zip";
		
		ContentsHelper.DownloadProducts(new List<Hashtable>(){productInfo_01, productInfo_02, productInfo_03});

		// Calls Progress by name right away and then every 0.1 s until cancelled or until the
		// object is destroyed.
		InvokeRepeating("Progress", 0, 0.1f);

	}
	
	void OnError(object sender, ContentsHelperEventArgs e)
	{
		
	}
	
	void OnDownloadFinished (object sender, ContentsHelperEventArgs e)
	{
		
	}
	
	void Progress()
	{
	}
	
}
