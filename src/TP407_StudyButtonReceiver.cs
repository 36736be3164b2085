/*
 * Forwards clicks on left_btn or right_btn, after the click sound, to UIRootChapterClear as
 * leftStudyButton or rightStudyButton, which scroll the study-button row.
 */
using System;
using UnityEngine;

public class TP407_StudyButtonReceiver : MonoBehaviour {

    public string targetName;

    private void OnClick(){
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if(targetName.Equals("left_btn")) {
            GameObject g = GameObject.Find("UIRootChapterClear");
            if (g != null) {
                g.SendMessage("leftStudyButton");
            }
        } else if(targetName.Equals("right_btn")) {
            GameObject g = GameObject.Find("UIRootChapterClear");
            if(g != null) {
                g.SendMessage("rightStudyButton");
            }
        }
    }
}
