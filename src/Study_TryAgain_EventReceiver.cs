/*
 * Sends the object tagged Study_TryAgain a TryAgainList, TryAgainReplay or TryAgainNext message
 * chosen by targetName, then hides it; any other name does nothing.
 */
using UnityEngine;

public class Study_TryAgain_EventReceiver : MonoBehaviour {

    public string targetName;

    void OnClick() {

        GameObject goTryAgain = GameObject.FindGameObjectWithTag("Study_TryAgain");

        if("btn_List".Equals(targetName)){
            goTryAgain.SendMessage("TryAgainList");
            goTryAgain.SetActive(false);
        }else if("btn_Replay".Equals(targetName)){
            goTryAgain.SendMessage("TryAgainReplay");
            goTryAgain.SetActive(false);
        }else if("btn_Next".Equals(targetName)){
            goTryAgain.SendMessage("TryAgainNext");
            goTryAgain.SetActive(false);
        }
    }
}
