/*
 * Plays the click sound and dispatches on targetName: "btn_text_delete" empties the first label
 * under "txt_contents", and "btn_ok" calls MessageTextOk.
 */
using UnityEngine;

public class TP_ClickEventReceiver : MonoBehaviour {
	
	public string targetName;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        if ("btn_text_delete".Equals(targetName))
        {
            MessageTextDelete();
        }
        else if ("btn_ok".Equals(targetName))
        {
            MessageTextOk();
        }
    }

	void MessageTextDelete()
	{
		GameObject.Find("txt_contents").GetComponentsInChildren<UILabel>()[0].text = "";
	}

	void MessageTextOk()
	{

	}
}
