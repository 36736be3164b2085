/*
 * Shows the normal member panel while its toggle is on and loads it by requesting tp1021 with no
 * parameters. On result code "0000" the returned list goes to the grid's SetDataForItems. Turning
 * the toggle off clears the grid and hides the panel.
 */
using UnityEngine;
using System.Collections;
using System;

public class CheckBoxStateNormalMember : MonoBehaviour
{
    public GameObject panel_normal_List;
    public GameObject GridNormalItem;
    IEnumerator initSceneData()
    {

        StartCoroutine("StartIndicator");
        WWW www = WWWFactory.create("tp1021");
        WWWRetry retry = new WWWRetry(www, "tp1021", (Hashtable)null);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error)) {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            // After the popup, the exception ends the coroutine, so no list is sent.
            throw new System.Exception(www.error);
        }
        Hashtable hash = JSonUtils.JSONStringToHashtable(www.text);
        // result_code is read with an empty-string fallback before comparing to "0000".
        if (hash.getObject("result_code", "").Equals("0000")) {
            GridNormalItem.SendMessage("SetDataForItems", hash["list"]);
            StartCoroutine("StopIndicator");
        } else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }



    }
    void NetworkOKPressed()
    {
    }
    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }
    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void OnActivate(bool isActivate)
    {
        if (isActivate) {
            panel_normal_List.SetActive(true);
            StartCoroutine("initSceneData");
        } else {
            GridNormalItem.SendMessage("deleteList");
            panel_normal_List.SetActive(false);
            
        }
    }
}
