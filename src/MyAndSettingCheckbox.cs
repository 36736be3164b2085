/*
 * Sets which menu buttons show from the saved login state, and swaps the MY and Option panels when
 * the checkbox toggles, asking the object tagged MyoptSetting to reload its data each time MY is
 * shown.
 */
using UnityEngine;

public class MyAndSettingCheckbox : MonoBehaviour
{
    public GameObject MY = null;
    public GameObject Option = null;
    public GameObject LogOutBtn = null;

    public GameObject myBtn = null;
    public GameObject OptBtn = null;

    void Start()
    {
        // A login state other than "Y" or "N", or a login type other than guest or normal (for
        // example "free"), matches no branch and leaves the buttons as set in the scene.
        if (PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("N"))
        {
            myBtn.SetActive(false);
            OptBtn.SetActive(false);
            LogOutBtn.SetActive(false);
        }
        else if ((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")) && (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest")))
        {
            myBtn.SetActive(false);
            OptBtn.SetActive(false);
            LogOutBtn.SetActive(true);
        }
        else if ((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")) && (PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal")))
        {
            myBtn.SetActive(true);
            OptBtn.SetActive(true);
            LogOutBtn.SetActive(true);
        }
    }

    // onActive
    void OnActivate(bool isActive)
    {
        if (isActive == true)
        {
            MY.SetActive(true);
            Option.SetActive(false);


            // tag로 접근해서 업데이트를 호출하는 방법.
            GameObject btnMySettingObj = GameObject.FindGameObjectWithTag("MyoptSetting");
            // Without a tagged object the panels still switch but nothing is reloaded.
            if (btnMySettingObj != null)
            {
                btnMySettingObj.SendMessage("initSceneData");
            }
        }
        else
        {
            MY.SetActive(false);
            Option.SetActive(true);
        }
    }
}
