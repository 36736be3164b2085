/*
 * Button handler: every click plays the click sound. When targetName is "REMATCH_BTN", it also
 * sends the targetNo label's text to QuickMatchStart on the object tagged UIRoot.
 */
using UnityEngine;

public class BattleWatingPopupEventReceiver : MonoBehaviour
{

    GameObject root;
    public string targetName;                                      // 전달할 메시지 (메서드 명)
    public UILabel targetNo;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        if ("REMATCH_BTN".Equals(targetName))
        {
            root = GameObject.FindGameObjectWithTag("UIRoot");
            if (root != null)
            {
                root.SendMessage("QuickMatchStart", targetNo.text); // UIRoot 스크립트에있는 QuickMatchStart로 텍스트값을 보낸다
            }
        }
    }

}
