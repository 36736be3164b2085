/*
 * Handles a tutorial button click: it plays the click sound, then, depending on KeyName, advances
 * the tutorial step, turns the PC keyboard mode back on before advancing, or leaves for the
 * listening scene. If no "Root" object exists, nothing happens after the sound.
 */
using UnityEngine;

public class ListeningTutoButtonEvent : MonoBehaviour
{
    public string KeyName;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject root = GameObject.Find("Root");
        if(root != null)
        {
          
            if (KeyName.Equals("Next"))
            {
                // The step controller receives the name of the object three levels above this
                // button.
                root.GetComponent<ListeningTutoManager>().OnStepController(transform.parent.transform.parent.transform.parent.gameObject.name);
            }
            else if (KeyName.Equals("InCorrect"))
            {
                root.GetComponent<ListeningTutoManager>().SetPcModeKeyboardActiveSetting(true);
                root.GetComponent<ListeningTutoManager>().OnStepController(transform.parent.transform.parent.transform.parent.gameObject.name);
            }
            else if (KeyName.Equals("Skip"))
            {
                // Only "Skip" records the tutorial as played. Any other unrecognised key loads the
                // same scene without setting this flag.
                PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", "Y");
                if (SceneManager.getInstance() != null)
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute(), false);
                }
            }
            else
            {
                if (SceneManager.getInstance() != null)
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute(), false);
                }
            }

        }
    }
    

}
