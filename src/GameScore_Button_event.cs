/*
 * Forwards a click on this button: it plays the click sound and sends rootObj OkButtonEvent,
 * ListButtonEvent, MissionButtonEvent or RetryButtonEvent according to targetName; an unmatched
 * targetName sends nothing.
 */
using UnityEngine;
using System;

public class GameScore_Button_event : MonoBehaviour
{ 
    
    public string targetName; 
    public GameObject rootObj;

    void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK); 
        
        if ("OkBtn".Equals(targetName)) {
            rootObj.SendMessage("OkButtonEvent");
        } else if ("ListBtn".Equals(targetName)) {
            rootObj.SendMessage("ListButtonEvent"); 
        } else if ("MissionBtn".Equals(targetName)) {
            rootObj.SendMessage("MissionButtonEvent");
        } else if ("RetryBtn".Equals(targetName)) {
            rootObj.SendMessage("RetryButtonEvent");
        }
    } 
}
