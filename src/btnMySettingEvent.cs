/*
 * Drives a profile (MY) and settings (Option) screen. Start picks panel and button visibility from
 * the saved login state and enables the today-message and battle buttons from company options.
 * MyMode loads profile data through the initSceneData coroutine, which fills labels, number
 * sprites and a level gauge from a server response. Other handlers, named to match the messages
 * MyoptButtonEvent sends, open scenes, popups or a link, upload a picked gallery image, and log
 * out. mode records the visible panel, so a repeated MyMode or OptionMode call does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class btnMySettingEvent : MonoBehaviour
{
    public GameObject MY = null;
    public GameObject Option = null;
    public GameObject LogOutBtn = null;

    public GameObject myBtn = null;
    public GameObject OptBtn = null;

    /// <summary>
    /// Tab sprites, swapped between their on and off names by MyMode and OptionMode.
    /// </summary>
    public UISprite mySprite;
    public UISprite optSpite;

    // list item
    public GameObject ListItem = null;
    /// <summary>
    /// Filled with iCardCount / iLevelCardCount after loading; for example, 3 of 10 gives 0.3.
    /// </summary>
    public GameObject LevelGauge = null;
    public GameObject member_image_change = null;
    public GameObject CardList = null;
    public GameObject Todaymsg = null;

    /// <summary>
    /// Each of these six objects carries a CommonNumberToSprite that shows one loaded count.
    /// </summary>
    public GameObject pointvalue;
    public GameObject levelValue;
    public GameObject mybookValue;
    public GameObject friendValue;
    public GameObject cardValue;
    public GameObject battleValue;

    public UITexture myProfileTexture;

    public UILabel CompanyPhone;
    public UILabel CompanyEmail;
    public GameObject btnTodayMessage;
    public UIButton battleBtn;

    /// <summary>
    /// These fields cache the last successful server response and keep their defaults (0 or null)
    /// until initSceneData succeeds; HomepageLink, MyCardListProc and TodayMessageProc read them.
    /// </summary>
    private string strMemberImage;				// 프로필
    private string strHomepageURL;             // 홈페이지URL
    private string strMemberEmail;             // 이메일
    private int iMemberPoint = 0;                   // 포인트
    private int iFriendCount = 0;                   // 친구수
    private int iCardCount = 0;                     // 카드수
    private int iLevelCardCount = 0;                 // 카드수
    private string strCompanyName;             // 회사명
    private int iMemberLevel = 0;                   // 레벨
    private int iMygoodsCount = 0;                  // 내 서재 보유 수
    private int iWinCount = 0;                      // 배틀승리수
    private int iLoseCount = 0;                     // 배틀패배수
    private int iMycardCount = 0;                   // 배틀카드수
    private string strMemberName;              // 회원명
    private string strTodayMessage;              // 오늘의 한마디
    private string strExpire_days;               // D-Day

    // Data
    private int mode;
    void Start()
    {
        // Both "normal" and "free" logins show logout and open the saved panel; myBtn and OptBtn
        // are left as set in the scene in this branch.
        if (((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")) && (PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal")))
            || ((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")) && (PlayerPrefs.GetString("LOGIN_TYPE").Equals("free"))))
        {
            LogOutBtn.SetActive(true);
            // "YES" under MAIN_PROFILE_BTN opens MY, which also starts the data load; any other
            // value opens Option without loading.
            if (PlayerPrefs.GetString("MAIN_PROFILE_BTN").Equals("YES"))
            {
                this.MyMode();
            }
            else
            {
                this.OptionMode();
            }
        }
        else if (PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("N"))
        {
            myBtn.SetActive(false);
            OptBtn.SetActive(false);
            LogOutBtn.SetActive(false);
        }
        else if ((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")) && (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest")))
        {
            // Guest logins keep only logout visible. Any other login state, or a login type other
            // than normal, free or guest, changes none of the three buttons.
            myBtn.SetActive(false);
            OptBtn.SetActive(false);
            LogOutBtn.SetActive(true);
        }

        // The company phone and email labels are only written when the stored value is non-empty;
        // LogoutProc and LogOut clear these stored values.
        if (ValueManager.MySetting_Company_Phone != "")
        {
            CompanyPhone.text = ValueManager.MySetting_Company_Phone.ToString();
        }
        if (ValueManager.MySetting_Company_Email != "")
        {
            CompanyEmail.text = "contact@company.example";
        }

        // Only "N" or "n" disables the button; any other value, including the "Y" fallback,
        // enables it.
        string use_message_yn = ValueManager.getInstance.OnCompanyOption.get("use_message_yn", "Y");
        if (use_message_yn.Equals("N") || use_message_yn.Equals("n"))
        {
            btnTodayMessage.GetComponent<UIButton>().Disable();
        }
        else
        {
            btnTodayMessage.GetComponent<UIButton>().Enable();
        }

        string use_battle_yn = ValueManager.getInstance.OnCompanyOption.get("use_battle_yn", "Y");
        if (use_battle_yn.Equals("N") || use_battle_yn.Equals("n"))
        {
            battleBtn.Disable();
        }
        else
        {
            battleBtn.Enable();
        }
    }

    /// <summary>
    /// mode starts at 0, so the first call to either mode method always runs. After that, 1 means
    /// MY is showing and 2 means Option, and a call for the current mode returns at once, so MyMode
    /// reloads data only when switching from another mode. refresh skips this guard.
    /// </summary>
    void MyMode()
    {
        if (this.mode == 1)
        {
            return;
        }
        this.mode = 1;
        this.mySprite.spriteName = "menu_my_on";
        this.optSpite.spriteName = "menu_options_off";
        MY.SetActive(true);
        Option.SetActive(false);

        // The data load runs as a coroutine, so MY is shown before its labels are filled.
        StartCoroutine(this.initSceneData());
    }
    void OptionMode()
    {
        if (this.mode == 2)
        {
            return;
        }
        this.mode = 2;

        this.mySprite.spriteName = "menu_my_off";
        this.optSpite.spriteName = "menu_options_on";
        MY.SetActive(false);
        Option.SetActive(true);
    }

    IEnumerator initSceneData()
    {
        // The loading indicator starts here and stops at the end whether or not the request
        // succeeds.
        StartCoroutine("StartIndicator");
        WWW www = WWWFactory.create("tp1050");
        WWWRetry retry = new WWWRetry(www, "tp1050", (Hashtable)null);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;
        if (string.IsNullOrEmpty(www.error) == true)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                StartCoroutine("StopIndicator");
                throw new System.Exception(www.error);
            }

            Hashtable result = JSonUtils.JSONStringToHashtable(www.text);

            // Only result_code "0000" updates the screen; other codes leave every label unchanged
            // and just stop the indicator.
            if (result.getObject("result_code", "").ToString().Equals("0000") == true)
            {
                strHomepageURL = result.getObject("homepage_url", "").ToString();             // 홈페이지URL
                strMemberEmail = result.getObject("member_email", "").ToString();             // 이메일
                // Absent numeric keys fall back to "0" before int.Parse.
                iMemberPoint = int.Parse(result.getObject("member_point", "0").ToString());   // 포인트
                iFriendCount = int.Parse(result.getObject("friend_count", "0").ToString());   // 친구수
                iCardCount = int.Parse(result.getObject("card_count", "0").ToString());       // 카드수
                iLevelCardCount = int.Parse(result.getObject("level_card_count", "0").ToString());   // 카드수
                strCompanyName = result.getObject("company_name", "").ToString();             // 회사명
                iMemberLevel = int.Parse(result.getObject("member_level", "0").ToString());   // 레벨
                iMygoodsCount = int.Parse(result.getObject("my_goods_count", "0").ToString());   // 내 서재 보유 수
                iLoseCount = int.Parse(result.getObject("lose_count", "0").ToString());   // 배틀패배수
                iMycardCount = int.Parse(result.getObject("my_card_count", "0").ToString());   // 배틀카드수
                iWinCount = int.Parse(result.getObject("win_count", "0").ToString());   // 배틀승리수
                strMemberName = result.getObject("member_name", "").ToString();             // 회원명
                strTodayMessage = result.getObject("today_message", "").ToString();             // 오늘의한마디
                strExpire_days = result.getObject("expire_days", "0").ToString();             // 카드 디데이(D-DAY)

                // The profile image is only requested when member_image is non-empty, and the
                // image object is found by its scene name "MemberImage".
                if (result.getObject("member_image", "").ToString() != "")
                {
                    GameObject img_obj = GameObject.Find("MemberImage").transform.Find("Image").gameObject;
                    img_obj.SendMessage("LoadTextureFromFileOrWWW", result, SendMessageOptions.DontRequireReceiver);
                }
                ListItem.transform.Find("NationIcon").SendMessage("LoadTextureFromFileOrWWW", result, SendMessageOptions.DontRequireReceiver);
                ListItem.transform.Find("btnLevelCard").transform.Find("levelCard").SendMessage("LoadTextureFromFileOrWWW", result, SendMessageOptions.DontRequireReceiver);

                ListItem.transform.Find("CompanyHomepage").GetComponent<UILabel>().text = strHomepageURL;
                ListItem.transform.Find("CompanyName").GetComponent<UILabel>().text = strCompanyName;

                UILabel nameLabel = ListItem.transform.Find("LabelName").GetComponent<UILabel>();
                nameLabel.text = strMemberName;
                UILabel emailLabel = ListItem.transform.Find("LabelEmail").GetComponent<UILabel>();
                emailLabel.text = strMemberEmail;

                // The name label keeps its own width, and the email label is placed 5 units past
                // its right edge; width 140 at x 20 gives x 165.
                int iNameLabelWidth = nameLabel.GetComponent<UILabel>().width;

                nameLabel.width = iNameLabelWidth;
                float fX = iNameLabelWidth + nameLabel.transform.localPosition.x + 5;

                Vector3 v = ListItem.transform.Find("LabelEmail").transform.localPosition;
                emailLabel.transform.localPosition = new Vector3(fX, v.y, v.z);

                ListItem.BroadcastMessage("LoadTextureFromFileOrWWW", result);

                if (!string.IsNullOrEmpty(strTodayMessage))
                {
                    ListItem.transform.Find("btnTodayMessage").transform.Find("Label").GetComponent<UILabel>().text = strTodayMessage;
                }
                // expire_days defaults to "0", so the label reads "D-0" when the key is absent,
                // and "7" gives "D-7".
                ListItem.transform.Find("Dday").transform.Find("CompanyExpireDay").GetComponent<UILabel>().text = "D-" + strExpire_days;

                float _winCount = this.iWinCount;
                float _loseCount = this.iLoseCount;

                // Float division: 3 wins and 1 loss give 75, shown as "75%". With no games, the
                // result is reset to 0 instead of the NaN from 0/0.
                float _percentBattleCount = (_winCount / (_winCount + _loseCount) * 100);
                if (_winCount == 0 && _loseCount == 0)
                {
                    _percentBattleCount = 0;
                }

                // The int cast truncates, so 2 wins of 3 (66.67) shows "66%".
                ListItem.transform.Find("BattlePercent").GetComponent<UILabel>().text = (int)_percentBattleCount + "%";

                battleValue.GetComponent<CommonNumberToSprite>().NumberToString(iWinCount.ToString(), "");  // battle
                cardValue.GetComponent<CommonNumberToSprite>().NumberToString(iMycardCount.ToString(), "");  // cardvalue
                levelValue.GetComponent<CommonNumberToSprite>().NumberToString(iMemberLevel.ToString(), "");   // levelvalue
                mybookValue.GetComponent<CommonNumberToSprite>().NumberToString(iMygoodsCount.ToString(), "");  // mybook count
                pointvalue.GetComponent<CommonNumberToSprite>().NumberToString(iMemberPoint.ToString(), "");  // point
                friendValue.GetComponent<CommonNumberToSprite>().NumberToString(iFriendCount.ToString(), "");  // frien value
                LevelGauge.GetComponent<UISprite>().fillAmount = (float)iCardCount / iLevelCardCount;
            }

        }
        StartCoroutine("StopIndicator");
    }

    //refresh
    void refresh()
    {
        // Starts initSceneData by name without MyMode's mode check, so it reloads even while MY is
        // showing.
        StartCoroutine("initSceneData");
    }

    private void OnDownloadFinished(object sender, System.EventArgs e)
    {
    }

    private void OnUploadFinished(object sender, System.EventArgs e)
    {
    }

    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void LogoutProc()
    {
        // Guest logins skip the server call: the stored company contact values are cleared and the
        // login scene loads directly. Every other type goes through the LogOut coroutine.
        if (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest") == true)
        {
            ValueManager.MySetting_Company_Email = "";
            ValueManager.MySetting_Company_Phone = "";
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
            }
        }
        else
        {
            StartCoroutine("LogOut");
        }
    }
    void ExitProc()
    {
        // A login state of "Y" returns to the main scene and "N" to the login scene; any other
        // value does nothing.
        if (PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y"))
        {
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
            }
        }
        else if (PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("N"))
        {
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
            }
        }
    }

    void CardProc()
    {
        // Each scene handler below loads its scene only when a SceneManager instance exists and
        // passes true as the second argument, while the logout paths pass false.
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
        }
    }

    void MyBookProc()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
        }
    }

    void FriendProc()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_FRIEND.Attribute(), true);
        }
    }

    void BattleProc()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
        }
    }


    void HomepageLink()
    {
        if (strHomepageURL.IndexOf("http://") == -1 && strHomepageURL.IndexOf("https://") == -1)
        {
            strHomepageURL = "http://" + strHomepageURL;
        }
        Application.OpenURL(strHomepageURL);
    }

    void MyCardListProc()
    {
        // Level 1 members get a popup instead of the card list. The level comes from the last
        // initSceneData, so it is 0 before loading and the list opens.
        if (iMemberLevel == 1)
        {
            showPopup("SHOP_POPUP_DEF_LEVELUP_USE");
        }
        else
        {
            // The card list is instantiated without a parent, named "ShopCollection", and placed
            // at z -2.
            GameObject fMyCardObj = Object.Instantiate(CardList) as GameObject;
            fMyCardObj.name = "ShopCollection";
            fMyCardObj.transform.localPosition = new Vector3(0, 0, -2);
            fMyCardObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    void TodayMessageProc()
    {
        GameObject fMyTodayMessage = Object.Instantiate(Todaymsg) as GameObject;
        fMyTodayMessage.transform.localPosition = new Vector3(0, 0, -1f);
        fMyTodayMessage.transform.localScale = new Vector3(1f, 1f, 1f);
        // The use type is set before TodayMsgShow is sent, and the message sent is the cached
        // strTodayMessage, which is null until loaded.
        fMyTodayMessage.GetComponent<TodayMessageController>()._use_type = "my";
        fMyTodayMessage.SendMessage("TodayMsgShow", strTodayMessage);
    }

    void ProfilePhotoChange()
    {
        Debug.Log("btnMySetting: 365");
        // Only hands the target texture to PhotoGalleryManager through static fields; no image is
        // picked here.
        PhotoGalleryManager.isGalleryManager = true;
        PhotoGalleryManager.texture = myProfileTexture;
    }

    public string imagePath;
    Texture2D selectedTexture = null;
    public void PickImage()
    {
        // NativeGallery calls back with the chosen path, or null when none is picked. The image is
        // loaded at up to 128 pixels and kept readable (third argument false), which EncodeToPNG
        // in the upload needs, then shown at once and uploaded.
        NativeGallery.Permission permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            if (path != null)
            {
                // Create Texture from selected image
                selectedTexture = NativeGallery.LoadImageAtPath(path, 128, false, false, false);

                if (selectedTexture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                    return;
                }

                myProfileTexture.mainTexture = selectedTexture;
                imagePath = path;
                // preview
                StartCoroutine(TakeScreenshotAndSave());
            }
        }, "Select a image", "image/*");

        Debug.Log("Permission result: " + permission);
    }

    IEnumerator TakeScreenshotAndSave()
    {
        // Waits for the end of the frame, then uploads the picked texture as PNG in form field
        // "file" through the tp1051 request.
        yield return new WaitForEndOfFrame();

        WWWForm form = new WWWForm();
        form.AddBinaryData("file", selectedTexture.EncodeToPNG(), "myprofile.png", "image/png");

        WWW www = WWWFactory.create("tp1051", form);

        yield return www;
        // On error, the picked texture is destroyed and the coroutine ends; on success it is
        // assigned to the profile texture again.
        if (!string.IsNullOrEmpty(www.error))
        {
            Destroy(selectedTexture);
            yield break;
        }

        myProfileTexture.mainTexture = selectedTexture;
    }

    IEnumerator LogOut()
    {
        StartCoroutine("StartIndicator");
        // isLoggedIn is cleared before the request, so it stays false even when the server rejects
        // the logout.
        ValueManager.isLoggedIn = false;

        Hashtable h = new Hashtable();
        // The saved login token is the only request parameter, and the same table is handed to
        // WWWRetry.
        h.Add("login_token", PlayerPrefs.GetString("LOGIN_TOKEN"));


        WWW www = WWWFactory.create("tp1052", h);
        WWWRetry retry = new WWWRetry(www, "tp1052", h);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        // The indicator stops before the response is handled, so any popup or scene change happens
        // without it.
        StartCoroutine("StopIndicator");

        if (string.IsNullOrEmpty(www.error))
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                if (SceneManager.getInstance() != null)
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
                }
                throw new System.Exception(www.error);
            }

            Hashtable result = JSonUtils.JSONStringToHashtable(www.text);

            if (result != null)
            {
                string result_code = result.getObject("result_code", "").ToString();
                string result_message = result.getObject("result_message", "").ToString();
                // On "0000", both saved tokens are emptied, the contact values are cleared and the
                // battle session is logged out before the login scene loads. Any other code shows
                // the server's result_message and stays on this screen.
                if (result_code.Equals("0000") == true)
                {
                    // 로그아웃
                    PlayerPrefs.SetString("LOGIN_TOKEN", "");
                    PlayerPrefs.SetString("SECURE_TOKEN", "");

                    // 로그인을 로그아웃을 통해서 들어왔을때는
                    // 무조건 다이얼로그를 띄우기
                    PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
                    ValueManager.MySetting_Company_Email = "";
                    ValueManager.MySetting_Company_Phone = "";

                    BattleSocketManager.BattleSessionLogout();

                    if (SceneManager.getInstance() != null)
                    {
                        SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
                    }
                }
                else
                {
                    showPopup(result_message);
                }
            }
        }
        else
        {
            // A network error still sends the user to the login scene, without clearing the saved
            // tokens.
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
            }
        }
    }

    private void showPopup(string msg)
    {
        // Opens an alert from the AlertWindowController prefab, with msg passed under Set_Label.
        PopupManager.AlertWindow(PopupManager.Hash(
                                "Controller_Name", "Prefabs/AlertWindowController",
                                "Set_Label", msg
                            ));
    }
}
