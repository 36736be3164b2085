/*
 * Plays the click sound and passes KeyName to the SpeedVocaRoot tutorial, doing nothing further
 * when that object is absent.
 */
using UnityEngine;

public class SpeedVocaTutorialEvent : MonoBehaviour {
    public string KeyName;

    private void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject speedVocaMenu = GameObject.Find("SpeedVocaRoot");
        if (speedVocaMenu != null) {
            speedVocaMenu.GetComponent<SpeedVocaTutorial>().OnTutorialStep(KeyName);
        }
    }
}
