/*
 * Plays the button click sound on each click. For three recognised targetName values it also asks
 * the root of this object's hierarchy to run DismissAlertWindow; any other name only plays the
 * sound.
 */
using UnityEngine;

public class ProfileClickEventReceiver : MonoBehaviour
{
	public string targetName;

    void OnClick(){

        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        Transform root = transform.root;

        if("ProfileWindow_Cancle_Button".Equals(targetName)){
            if(root != null){
                root.SendMessage("DismissAlertWindow");
            }
        }else if("ProfileWindow_VS_Button".Equals(targetName)){
            if(root != null){
                root.SendMessage("DismissAlertWindow");
            }
        }else if("ProfileWindow_Message_Button".Equals(targetName)){
            if(root != null){
                root.SendMessage("DismissAlertWindow");
            }
        }
    }
}
