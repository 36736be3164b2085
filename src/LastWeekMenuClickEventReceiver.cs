/*
 * Handles a last-week ranking menu button: on click it plays the click sound, finds the object
 * tagged last_ranking_controller and sends it HideMenu, then a category message picked by
 * targetName. If no such object is found, or targetName matches none of the names, only the sound
 * plays.
 */
using UnityEngine;
using System;

public class LastWeekMenuClickEventReceiver : MonoBehaviour
{ 
	/// <summary>
	/// Compared by exact, case-sensitive match, so Check_WR and Check_WR2 are distinct choices.
	/// </summary>
	public string targetName;


    void OnClick() {

        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        // Check_ALL sends ALL, Check_VO sends VO, Check_WR sends SENTENCE, Check_SP sends LS,
        // Check_LI sends LISTEN, Check_DI sends DICTATION, Check_V2 sends SPEEDVOCA and Check_WR2
        // sends SENTENCE_BATTLE.
        if ("Check_ALL".Equals(targetName))
        { 
            // The controller is looked up on each click rather than cached.
            GameObject obj1 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj1 != null) {
                // HideMenu goes out before the category message in each branch.
                obj1.SendMessage("HideMenu");
                obj1.SendMessage("ALL");
            } 
        }
        else if ("Check_VO".Equals(targetName))
        {
            GameObject obj2 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj2 != null)
            {
                obj2.SendMessage("HideMenu");
                obj2.SendMessage("VO");
            }
        }
        else if ("Check_WR".Equals(targetName))
        {
            GameObject obj3 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj3 != null)
            {
                obj3.SendMessage("HideMenu");
                obj3.SendMessage("SENTENCE");
            }
        }
        else if ("Check_SP".Equals(targetName))
        {
            GameObject obj4 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj4 != null)
            {
                obj4.SendMessage("HideMenu");
                obj4.SendMessage("LS");
            }
        }
        else if ("Check_LI".Equals(targetName))
        {
            GameObject obj5 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj5 != null)
            {
                obj5.SendMessage("HideMenu");
                obj5.SendMessage("LISTEN");
            }
        }
        else if ("Check_DI".Equals(targetName))
        {
            GameObject obj6 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj6 != null)
            {
                obj6.SendMessage("HideMenu");
                obj6.SendMessage("DICTATION");
            }
        }
        else if ("Check_V2".Equals(targetName))
        {
            GameObject obj7 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj7 != null)
            {
                obj7.SendMessage("HideMenu");
                obj7.SendMessage("SPEEDVOCA");
            }
        }
        else if ("Check_WR2".Equals(targetName))
        {
            GameObject obj8 = GameObject.FindGameObjectWithTag("last_ranking_controller");
            if (obj8 != null)
            {
                obj8.SendMessage("HideMenu");
                obj8.SendMessage("SENTENCE_BATTLE");
            }
        }


    } 
}
