/*
 * On Awake, starts a coroutine that shows a loading indicator and requests tp1012 through
 * WWWFactory with retry. It parses the JSON reply, hands its list entry to the grid's
 * SetDataForItems, then begins downloading a fixed set of audio files through FileHelper before
 * stopping the indicator.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Initialization : MonoBehaviour {
    public GameObject grid;
    void Awake()
    {
        // initSceneData is started by name.
        StartCoroutine("initSceneData");
    }

	IEnumerator initSceneData()
	{
         // indicator star
         StartCoroutine("StartIndicator");

         Hashtable param = new Hashtable();
         param.Add("key"    , "value");

         WWW www = WWWFactory.create("tp1012", param);
         WWWRetry retry = new WWWRetry(www, "tp1012", param);

         yield return StartCoroutine(WWWFactory.isResult(retry));
         www = retry.WWW;

         if (!String.IsNullOrEmpty(www.error))
         {
             // The indicator is stopped before throwing, so it does not stay on screen after a
             // failed request.
             StopIndicator();
             throw new Exception(www.error);
         }

         // Returns null when the text does not parse as a JSON object.
         Hashtable xml = JSonUtils.JSONStringToHashtable(www.text);

         grid.SendMessage("SetDataForItems", xml["list"]);

         List<string> aa = new List<string>();

         aa.Add("https://files.example/content/audio/1.mp3");
         aa.Add("https://files.example/content/audio/2.mp3");
         aa.Add("https://files.example/content/audio/3.mp3");
         aa.Add("https://files.example/content/audio/4.mp3");
         aa.Add("https://files.example/content/audio/5.mp3");
         aa.Add("https://files.example/content/audio/6.mp3");
         aa.Add("https://files.example/content/audio/7.mp3");

         // The downloads continue in the background; this coroutine does not wait for them before
         // stopping the indicator.
         FileHelper helper = FileHelper.Instance();
         helper.OnDownloadFinished += new EventHandler(OnDownloadFinished);
         helper.DownloadFiles(aa);

        StartCoroutine("StopIndicator");
    
    }

    /// <summary>
    /// FileHelper raises this once every listed file has been processed; the handler currently does
    /// nothing.
    /// </summary>
    void OnDownloadFinished(object sender, EventArgs e)
    {

    }


    void OnUploadFinished(object sender, EventArgs e)
    {

    }



     // indicator star
     void StartIndicator()
     {  
         LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
     }
     
     // indicator stop
     void StopIndicator()
     {
         LoadingManager.IndicatorStop();
     }
}
