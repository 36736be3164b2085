/*
 * Runs the dictation tutorial scene. Start switches the channel state, resets combos, marks the
 * game mode as TUTORIAL, starts the BGM, hides the step panels and sizes three message boxes from
 * the camera's orthographic size and the screen width. Clicks arrive as the messages
 * MentSkipButton, MentNextButton and MainMentNext. Progress is a string under the PlayerPrefs key
 * DICT_TUTO_NEXT_KEY, which MainMentNext reads on every call to choose the next screen. Several
 * values it tests, such as SE01_CORRECT, are not written in this class. OnDestroy returns the
 * channel to Main and stops the BGM.
 */
using System.Collections;
using UnityEngine;
using com.timecontents.tp.client;

public class DictTuto_Main_Setting : MonoBehaviour 
{ 
    /// <summary>
    /// Start uses orthographicSize * Screen.width as the UI width in every layout calculation
    /// below.
    /// </summary>
    public Camera cameraOthSize;        // 전역 카메라 적용
    /// <summary>
    /// Parts of the first message box, placed by Start near the bottom of the screen.
    /// </summary>
    public GameObject MentBG;
    public GameObject MentCharactor;
    public GameObject MentBtnSkip;
    public GameObject MentBtnNext;
    public GameObject MentLabel;
    /// <summary>
    /// MainMent is the root that is shown and hidden; MainMentBG and its children are laid out
    /// relative to MainMentBG.
    /// </summary>
    public GameObject MainMent;
    public GameObject MainMentBG;
    public GameObject MainMentCharactor;
    public GameObject MainMentBtnSkip;
    public GameObject MainMentBtnNext;
    public GameObject MainMentLabel;
    /// <summary>
    /// Box without a character; it is shown and hidden through NonCharMentBG's parent object, not
    /// through NonCharMentBG itself.
    /// </summary>
    public GameObject NonCharMentBG;
    public GameObject NonCharMentLabel;
    public GameObject NoncharMentBtnNext;

    /// <summary>
    /// Mp3Play and Se01–Se03 receive SendMessage calls; Mp3Play is toggled through its parent
    /// object.
    /// </summary>
    public GameObject Mp3Play;
    public GameObject Timegauage;
    public GameObject Se01;
    public GameObject Se02;
    public GameObject Se03;
    public GameObject MainPage;

    void Start()
    {
        // The tutorial runs in the Normal channel state; OnDestroy sets it back to Main.
        BattleSocketManager.ChangeChannelState (SessionStateType.Normal);

        ComboManager.getInstance.Init ();

        // Stored in PlayerPrefs, so the value stays TUTORIAL after this scene until something
        // overwrites it.
        PlayerPrefs.SetString("DICT_GAME_MODE", "TUTORIAL");
        // OnDestroy stops this track by looking it up in SoundManager.StoredAudioSource.
        SoundManager.PlaySound(Sound.BGM_STU_TT, true);

        // Only the first box and MainPage stay visible; the rest waits for MentNextButton.
        Se01.SetActive(false);
        Se02.SetActive(false);
        Se03.SetActive(false);
        MainMent.SetActive(false);
        NonCharMentBG.transform.parent.gameObject.SetActive(false);
        Mp3Play.transform.parent.gameObject.SetActive(false);
        MainMentBtnSkip.SetActive(false);
        // Half of the full UI width, negated, is the left screen edge: orthographic size 1 and
        // width 1280 give x = -640.
        Timegauage.transform.Find("TimeGauageObj").transform.localPosition = new Vector3((cameraOthSize.orthographicSize * -Screen.width * 0.5f), 0, -1);

        // The box starts 110 in from the left edge and is 220 narrower than the full width, so it
        // is centred: with width 1280, x = -530 and the box width is 1060.
        MentBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2 + 110), -66, 1);
        MentBG.GetComponent<UISprite>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 220);
        MentBG.GetComponent<UISprite>().height = 180;
        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0);
        MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75, -248, 0);
        // The Next button sits 55 in from the box's right end: -530 + 1060 - 55 = 475.
        MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 55, -248, 0);
        // The label starts 20 to the right of the character sprite, and its width leaves out the
        // character width plus 50, so the text stays inside the box.
        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.GetComponent<UISprite>().width + 20, -10, 0);
        MentLabel.GetComponent<UILabel>().width = (int) (MentBG.GetComponent<UISprite>().width - MentCharactor.GetComponent<UISprite>().width - 50);

        // The main box has a 20 margin on each side (full width minus 40) and sits higher, at y =
        // 90.
        MainMentBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2 + 20), 90, 1);
        MainMentBG.GetComponent<UISprite>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 40);
        MainMentBG.GetComponent<UISprite>().height = 180;
        MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x, 128, 0);
        // Unlike the other buttons, Skip is placed from the screen's top-right corner, using
        // Screen.height for y.
        MainMentBtnSkip.transform.localPosition = new Vector3((cameraOthSize.orthographicSize * Screen.width / 2) - 100, (cameraOthSize.orthographicSize * Screen.height / 2) - 220, -2);
        MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x + MainMentBG.GetComponent<UISprite>().width - 106, MainMentBG.transform.localPosition.y, -3);
        MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x + MainMentCharactor.GetComponent<UISprite>().width + 20, MainMentBG.GetComponent<UISprite>().height / 2 + 50, 0);
        // With full width 1280 and a character width w, the label width is 1240 - w - 180.
        MainMentLabel.GetComponent<UILabel>().width = (int) (MainMentBG.GetComponent<UISprite>().width - MainMentCharactor.GetComponent<UISprite>().width - 50 - 130);

        // Same geometry as the main box but without a character, so the label starts 40 in from
        // the box's left edge and gets the full width minus 250.
        NonCharMentBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2 + 20), 90, -2);
        NonCharMentBG.GetComponent<UISprite>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 40);
        NonCharMentBG.GetComponent<UISprite>().height = 180;

        NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40, NonCharMentBG.GetComponent<UISprite>().height / 2 + 40, -3);
        NonCharMentLabel.GetComponent<UILabel>().width = (int) ((cameraOthSize.orthographicSize * Screen.width) - 250);
        NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + NonCharMentBG.GetComponent<UISprite>().width - 106, NonCharMentBG.transform.localPosition.y, -2.5f);

        // The coroutine's loop never exits, so it runs until this object is disabled or destroyed.
        StartCoroutine("EffectButton");
    }

    /// <summary>
    /// Blinks all three Next buttons, tweening to magenta over 0.4 s and back to white over 0.4 s,
    /// for an endless 0.8 s cycle.
    /// </summary>
    IEnumerator EffectButton()
    {
        while(true)
        {
            TweenColor.Begin(MainMentBtnNext, 0.4f, Color.magenta);
            TweenColor.Begin(MentBtnNext, 0.4f, Color.magenta);
            TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.magenta);
            yield return new WaitForSeconds(0.4f);
            TweenColor.Begin(MainMentBtnNext, 0.4f, Color.white);
            TweenColor.Begin(MentBtnNext, 0.4f, Color.white);
            TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.white);
            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Marks the basic tutorial as played and loads the SC_DT scene. The END_TUTORIAL step also
    /// calls this, so finishing and skipping end the same way. Without a SceneManager instance,
    /// only the flag is written.
    /// </summary>
    void MentSkipButton()
    {
        PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", "Y");
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_DT.Attribute(), true);
        }
    }
    

    /// <summary>
    /// First Next click: swaps MainPage for the main box and the audio player, and shows the skip
    /// button. It sets the key to MP3_PLAY_01_WAIT so that the next MainMentNext call takes the
    /// first branch.
    /// </summary>
    void MentNextButton()
    {
        Mp3Play.transform.parent.gameObject.SetActive(true);
        MainMentBtnSkip.SetActive(true);
        MainMent.SetActive(true);
        MainPage.SetActive(false);
        PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "MP3_PLAY_01_WAIT");
        // Assigning the key and then the value refreshes the label with the localized text for
        // that key.
        UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
        localize.key = "TUTO_DIC_MSG_2";
        localize.value = Localization.Get(localize.key);
    }

    /// <summary>
    /// Step machine keyed by the PlayerPrefs string DICT_TUTO_NEXT_KEY; each call runs one branch
    /// at most. Branches that set no new key, such as MP3_PLAY_01_ON or SE01_START, leave the key
    /// as it is, so another Next click repeats them. An empty or unknown key does nothing.
    /// </summary>
    void MainMentNext()
    {
        if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "MP3_PLAY_01_WAIT")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(true);
            MainMent.SetActive(false);

            UILocalize localize = NonCharMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_3";
            localize.value = Localization.Get(localize.key);
            // After this, the next call hides the box and starts playback.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "MP3_PLAY_01_ON");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "MP3_PLAY_01_ON")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
            Mp3Play.SendMessage ("PlayMp3");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_IN")
        {
            MainMent.SetActive(false);
            Mp3Play.transform.parent.gameObject.SetActive(false);
            // Se01 is enabled before it receives data, and gets the three localized lines as an
            // ArrayList.
            Se01.SetActive(true);
            ArrayList data = new ArrayList();

            //Global risk - Arabic(RTL) won't display correctly if put in a variable without ConvertToArabic
            if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
            {
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS").ConvertToArabic());
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS1").ConvertToArabic());
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS2").ConvertToArabic());
            }
            else
            {
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS"));
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS1"));
                data.Add(Localization.Get("TUTO_LNS_MSG_CONTENTS2"));
            }

            // Se01 gets InitData before the instruction box appears. The key becomes SE01_START,
            // so the next click starts the step.
            Se01.SendMessage ("InitData", data);
            NonCharMentBG.transform.parent.gameObject.SetActive(true);
            UILocalize localize = NonCharMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_5";
            localize.value = Localization.Get(localize.key);
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_START");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_START")
        {
            MainMent.SetActive(false);
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
            Se01.SendMessage ("Se01TutoStart");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_CORRECT")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_7";
            localize.value = Localization.Get(localize.key);
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_END_AND_MP3_PLAY");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_INCORRECT")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_6";
            localize.value = Localization.Get(localize.key);
            // A wrong answer sets the key back to SE01_START, so the next click runs the step
            // again.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_START");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_END_AND_MP3_PLAY")
        {
            MainMent.SetActive(false);
            Se01.SetActive(false);
            Mp3Play.transform.parent.gameObject.SetActive(true);
            // Unlike the MP3_PLAY_01_WAIT path, this branch sets no new key.
            Mp3Play.SendMessage ("PlayMp3");
        }

        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_START")
        {
            // SE02_START only hides the box, without messaging Se02.
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_INCORRECT")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_11";
            localize.value = Localization.Get(localize.key);
            // The next click goes to SE02_REPLAY, which sends Se02 fixed data again.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_REPLAY");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_REPLAY")
        {
            MainMent.SetActive(false);
            ArrayList data = new ArrayList();
            // These lines are literal strings, unlike the localized Se01 data.
            data.Add("I am a student.");
            data.Add("you are teacher girl boy where");
            Se02.SendMessage ("InitData", data);
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_END")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_9";
            localize.value = Localization.Get(localize.key);
            // Two messages in a row, MSG_9 and then MSG_10, come before playback resumes at
            // SE02_END_AND_WAIT.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_WAIT1");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_END_AND_WAIT1")
        {
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_10";
            localize.value = Localization.Get(localize.key);
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_WAIT");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_END_AND_WAIT")
        {
            MainMent.SetActive(false);
            Se02.SetActive(false);
            Mp3Play.transform.parent.gameObject.SetActive(true);
            Mp3Play.SendMessage("PlayMp3");
            // No branch here checks SE02_END_AND_MP3_PLAY, so further clicks do nothing until the
            // key changes.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_MP3_PLAY");
        }

        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE03_START")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE03_INCORRECT")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_13";
            localize.value = Localization.Get(localize.key);
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_REPLAY");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE03_REPLAY")
        {
            // SE03_REPLAY only hides the box; unlike SE02_REPLAY, it sends no data.
            MainMent.SetActive(false);
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE03_END")
        {
            MainMent.SetActive(true);
            UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
            localize.key = "TUTO_DIC_MSG_14";
            localize.value = Localization.Get(localize.key);
            // The next click goes through MentSkipButton and leaves the scene.
            PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "END_TUTORIAL");
        }
        else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "END_TUTORIAL")
        {
            MentSkipButton();
        }
    }
        
    void OnDestroy()
    {
        BattleSocketManager.ChangeChannelState (SessionStateType.Main);
        // The as cast yields null if the stored entry is not an AudioSource, and then nothing is
        // stopped.
        AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (bgm != null) {
            bgm.Stop ();
        }
    }
}
