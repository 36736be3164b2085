/*
 * Handles clicks in a nation popup: FINISH sends "Finish" to the tagged popup root, and NationFlag
 * makes this toggle the only checked one under "GridRoot".
 */
using UnityEngine;

public class NationClickEventReceiver : MonoBehaviour
{
    static string FINISH = "FINISH";
    static string NationFlag = "NationFlag";

    /// <summary>
    /// Static, so every instance shares it, and each Awake repeats the same lookup.
    /// </summary>
    static GameObject root = null;

    public string targetName;

    void Awake()
    {
        root = GameObject.FindGameObjectWithTag("nationPopup");
    }

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if (FINISH.Equals(targetName))
        {
            if (root != null)
            {
                root.SendMessage("Finish");
            }
        }
        else if (NationFlag.Equals(targetName))
        {
            UIToggle[] uitoggles = GameObject.Find("GridRoot").GetComponentsInChildren<UIToggle>();

            foreach (UIToggle t in uitoggles)
            {
                t.isChecked = false;
            }

            this.gameObject.GetComponent<UIToggle>().isChecked = true;
        }
    }
}
