/*
 * Runs a scripted sentence-building tutorial. Start lays out the panels from the camera size and
 * starts blinking the next buttons, and the first dialog's next button (MentNextButton) builds the
 * puzzle from a fixed sentence. The words become hidden labels in sentence order plus shuffled
 * buttons, and each button press reaches ButtonEvent, which reveals the next hidden label only if
 * the word matches it. strTutoKey drives MainMentNext as a small state machine over the dialog
 * panels, and ButtonEvent and the ending coroutine set it before calling MainMentNext.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

using UnityEngine;
using com.timecontents.tp.client;

public class Sentence_LM_Tutorial : MonoBehaviour {
    private string strCorrectSentence;
    /// <summary>
    /// Words in sentence order, one per answer label.
    /// </summary>
    private string[] arrExSentenceWords;
    /// <summary>
    /// Same words as arrExSentenceWords but in a separate array that is shuffled, so buttons appear
    /// in mixed order while labels keep sentence order.
    /// </summary>
    private string[] arrButtonWords;

    /// <summary>
    /// Answer labels in sentence order; ButtonEvent relies on this order to find the word expected
    /// next.
    /// </summary>
    private ArrayList listLabelObj;
    /// <summary>
    /// Word buttons, kept so DeleteLabelObject can destroy them when the puzzle is rebuilt or
    /// ended.
    /// </summary>
    private ArrayList listButtonObj;

    /// <summary>
    /// Row width limit for wrapping labels and buttons; Start replaces this default with the top
    /// background width minus 37.
    /// </summary>
    private float fMaxWidth = 1000f;
    private float fLabelPosition_x;
    private float fLabelPosition_y;

    private float fBtnPosition_x;
    private float fBtnPosition_y;

    /// <summary>
    /// Threshold that a word's width plus two 40-unit margins is compared with to decide whether
    /// its button gets the fixed width of 75.
    /// </summary>
    private float fButton_Default_Width = 106f;
    private float fButton_Default_Height = 75f;

    private float fButton_width;

    /// <summary>
    /// Padding added to a word's printed width to size its button.
    /// </summary>
    private float fButton_In_Label_Margin = 40f;


    /**
    * CAMEARA 세팅을 위한 오브젝트
    */
    public Camera cameraOthSize;
    /**
    * 상단 문장완성 BG 이미지오브젝트
    */
    public GameObject TopLabelBG;
    public GameObject TopLabelBG1;
    public GameObject TopLabelQuestSprite;
    public GameObject LabelCorrectSentence;
    public GameObject LabelAnswer;//대답 라벨
    /**
    * 정답문장 라벨 오브젝트
    */
    public GameObject parent_Ex_Sentence;
    /**
    * 정답 단어 버튼 오브젝트
    */
    public GameObject parent_Ex_Button;
    /**
    * 정답문장 prefab오브젝트
    */
    public GameObject Prefab_Label;
    /**
    * 정답단어 prefab
    */
    public GameObject Prefab_Button;
    public GameObject MentBG;
    public GameObject MentCharactor;
    public GameObject MentBtnSkip;
    public GameObject MentBtnNext;
    public GameObject MentLabel;

    public GameObject MainMent;
    public GameObject MainMentBG;
    public GameObject MainMentCharactor;
    public GameObject MainMentBtnSkip;
    public GameObject MainMentBtnNext;
    public GameObject MainMentLabel;

    public GameObject NonCharMentBG;
    public GameObject NonCharMentLabel;
    public GameObject NoncharMentBtnNext;
    /// <summary>
    /// Current dialog step, read and advanced by MainMentNext and overwritten by ButtonEvent and
    /// PlayCorrectSount.
    /// </summary>
    private string strTutoKey;
    /// <summary>
    /// Set on the first correct word so the praise dialog appears only once.
    /// </summary>
    private bool isCorrOk;

    /// <summary>
    /// Static so word buttons can see tutorial mode; true from Start until OnDestroy, and while
    /// true a wrong press does not reduce the gauge.
    /// </summary>
    public static bool isSentenceMakingBasicTutorialMode;

    // Use this for initialization
    void Start() {
        BattleSocketManager.ChangeChannelState(SessionStateType.CLASS_DATA_PACKAGING);

        isSentenceMakingBasicTutorialMode = true;
        isCorrOk = false;
        SoundManager.PlaySound(Sound.BGM_STU_TT, true);
        // Subscribed so OnDestroy can remove it again; the handler itself does nothing.
        GameScore_Multiscreen.StepScoreEnd += new EventHandler(this.StepScoreEnd);
        // Layout treats orthographicSize * Screen.width as the usable width W with its left edge
        // at -W/2; with W = 1280 this bar sits at x = -565 and is 1205 wide.
        TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 75f, 311f, 0);        
        TopLabelBG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 75f);
        TopLabelBG.GetComponent<UISprite>().height = 98;

        TopLabelBG1.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 75f, 207f, 0);
        TopLabelBG1.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 75f);
        TopLabelBG1.GetComponent<UISprite>().height = 112;

        TopLabelQuestSprite.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 48f, TopLabelBG.transform.localPosition.y, -2);

        LabelCorrectSentence.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 82f, TopLabelBG.transform.localPosition.y, -2);

        LabelAnswer.transform.localPosition = new Vector3(TopLabelBG1.transform.localPosition.x + 37f, TopLabelBG1.transform.localPosition.y + 10f, -2);
        LabelAnswer.GetComponent<UILabel>().width = (int)(TopLabelBG.GetComponent<UISprite>().width - 45f);
        LabelAnswer.GetComponent<UILabel>().text = "";

        // The wrap limit follows the bar, e.g. 1205 - 37 = 1168 for W = 1280; SettingArrData is
        // only reached through a later click, so it always sees this value rather than the
        // default.
        fMaxWidth = TopLabelBG.GetComponent<UISprite>().width - 37f;
        LabelCorrectSentence.GetComponent<UILabel>().width = (int)(TopLabelBG.GetComponent<UISprite>().width - 90f);

        // The main panel, the non-character panel and the top-right skip button start hidden;
        // MentNextButton and MainMentNext show them later.
        MainMent.SetActive(false);
        NonCharMentBG.transform.parent.gameObject.SetActive(false);
        MainMentBtnSkip.SetActive(false);

        //스킵버튼 위치
        MentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 110f, -66f, 1);
        MentBG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 220);
        MentBG.GetComponent<UISprite>().height = 180;
        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28f, 0);
        MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75f, -248f, 0);
        MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.GetComponent<UISprite>().width - 55f, -248f, 0);
        // Text begins 20 units right of the character sprite, and its width is what the background
        // leaves after the sprite and 50 more units.
        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.GetComponent<UISprite>().width + 20f, -10f, 0);
        MentLabel.GetComponent<UILabel>().width = (int)(MentBG.GetComponent<UISprite>().width - MentCharactor.GetComponent<UISprite>().width - 50);

        MainMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 20f, 90, 1);
        MainMentBG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 40);
        MainMentBG.GetComponent<UISprite>().height = 180;
        MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x, 128, 0);
        // The skip button also uses the height product, placing it 100 units in from the top-right
        // corner.
        MainMentBtnSkip.transform.localPosition = new Vector3((cameraOthSize.orthographicSize * Screen.width / 2) - 100f, (cameraOthSize.orthographicSize * Screen.height / 2) - 100f, -2);
        MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x + MainMentBG.GetComponent<UISprite>().width - 106f, MainMentBG.transform.localPosition.y, -3);
        MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x + MainMentCharactor.GetComponent<UISprite>().width + 20f, MainMentBG.GetComponent<UISprite>().height / 2 + 50, 0);
        MainMentLabel.GetComponent<UILabel>().width = (int)(MainMentBG.GetComponent<UISprite>().width - MainMentCharactor.GetComponent<UISprite>().width - 50 - 130);

        NonCharMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 20f, 90, -2);
        NonCharMentBG.GetComponent<UISprite>().width = (int)(cameraOthSize.orthographicSize * Screen.width - 40);
        NonCharMentBG.GetComponent<UISprite>().height = 180;
        NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40f, NonCharMentBG.GetComponent<UISprite>().height / 2 + 50, -3);
        NonCharMentLabel.GetComponent<UILabel>().width = (int)((cameraOthSize.orthographicSize * Screen.width) - 250);
        NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + NonCharMentBG.GetComponent<UISprite>().width - 106f, NonCharMentBG.transform.localPosition.y, -2.5f);

        // Started by name, so the same string can stop it; otherwise it runs until the object is
        // disabled or destroyed.
        StartCoroutine("EffectButton");
    }

    /// <summary>
    /// Rebuilds the puzzle: resets the combo and answer text, splits the fixed sentence on single
    /// spaces, shuffles the button words, destroys old objects, then creates labels and buttons.
    /// The two Split calls give two separate arrays, so shuffling one leaves label order intact.
    /// </summary>
    void SettingArrData()
    {
        ComboManager.getInstance.Init();

        LabelAnswer.GetComponent<UILabel>().text = "";

        strCorrectSentence = "I like you.";
        char[] tempSplitStr = { ' ' };

        arrButtonWords = strCorrectSentence.Split(tempSplitStr);
        arrExSentenceWords = strCorrectSentence.Split(tempSplitStr);

        // No result is stored from the shuffle, so any reordering happens inside arrButtonWords
        // itself.
        RandomIndexNumber(arrButtonWords.Length);

        DeleteLabelObject();
        MakeExampleSentence();
        MakeRandomSequenceButton();
    }

    /// <summary>
    /// Destroys whatever both lists hold; the null checks cover the first call, before either list
    /// exists.
    /// </summary>
    void DeleteLabelObject()
    {
        if (listLabelObj != null)
        {
            foreach (GameObject rLabelObj in listLabelObj)
            {
                NGUITools.Destroy(rLabelObj);
            }
        }
        if (listButtonObj != null)
        {
            foreach (GameObject rButtonObj in listButtonObj)
            {
                NGUITools.Destroy(rButtonObj);
            }
        }
    }

    /// <summary>
    /// Creates one hidden label per word, laid out left to right and wrapped into rows no wider
    /// than fMaxWidth; labels stay inactive until ButtonEvent reveals them.
    /// </summary>
    void MakeExampleSentence()
    {
        listLabelObj = new ArrayList();
        fLabelPosition_x = 0f;
        fLabelPosition_y = 0f;

        // Starts the total with the gaps, 10 units between neighbours: three words start it at 20.
        float fLabelAllSize = ((arrExSentenceWords.Length - 1) * 10);
                
        for (int i = 0; i < arrExSentenceWords.Length; i++)
        {
            // Measuring pass: each word gets a throwaway label so NGUIText can compute its printed
            // width, and the label is destroyed right after.
            GameObject Label = Instantiate(Prefab_Label) as GameObject;
            Label.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
            Label.transform.parent = parent_Ex_Sentence.transform;
            Label.GetComponent<UILabel>().MakePixelPerfect();
            Label.GetComponent<UILabel>().UpdateNGUIText();

            // Here the printed size is scaled by the label's font size, unlike the button
            // measurement.
            Vector3 vLebelSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text) * Label.GetComponent<UILabel>().fontSize; 
            fLabelAllSize += vLebelSize.x;
            NGUITools.Destroy(Label);
        }
        
        // Single row: the first label starts 40 units right of the left edge -fMaxWidth/2 and each
        // next one moves by the previous width plus 10, all at y = 0.
        if (fLabelAllSize < fMaxWidth)
        {
            for (int i = 0; i < arrExSentenceWords.Length; i++)
            {
                GameObject Label = Instantiate(Prefab_Label) as GameObject;
                listLabelObj.Add(Label);
                Label.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
                Label.transform.parent = parent_Ex_Sentence.transform;
                Label.GetComponent<UILabel>().MakePixelPerfect();
                Label.GetComponent<UILabel>().UpdateNGUIText();
                Vector3 vLebelSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text) * Label.GetComponent<UILabel>().fontSize;
                Label.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40f, 0, -1);
                Label.SetActive(false);
                fLabelPosition_x = fLabelPosition_x + vLebelSize.x + 10f;
            }
        }
        else
        {
            int iTwoWordsCount = 0;
            // Row count estimate; integer math then centres the block vertically, e.g. 3 rows
            // start at y = (2 * 30) / 2 + 2 * 5 = 40.
            iTwoWordsCount = (int)Mathf.CeilToInt(fLabelAllSize / fMaxWidth);
            fLabelPosition_y = ((iTwoWordsCount - 1) * 30) / 2 + ((iTwoWordsCount - 1) * 5);

            for (int i = 0; i < arrExSentenceWords.Length; i++)
            {
                GameObject Label = Instantiate(Prefab_Label) as GameObject;
                listLabelObj.Add(Label);
                Label.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
                Label.transform.parent = parent_Ex_Sentence.transform;
                Label.GetComponent<UILabel>().MakePixelPerfect();
                Label.GetComponent<UILabel>().UpdateNGUIText();
                Vector3 vLebelSize = NGUIText.CalculatePrintedSize(Label.GetComponent<UILabel>().text) * Label.GetComponent<UILabel>().fontSize;

                // Places the word on the current row; if that pushes the cursor past the limit,
                // the same label moves to x = 0 on a row one label height plus 10 lower, and the
                // cursor goes just past it.
                if (fLabelPosition_x <= fMaxWidth)
                {
                    Label.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40f, fLabelPosition_y, -1);
                    Label.SetActive(false);
                    fLabelPosition_x = fLabelPosition_x + vLebelSize.x + 10f;

                    if (fLabelPosition_x > fMaxWidth)
                    {
                        fLabelPosition_x = 0;
                        fLabelPosition_y = fLabelPosition_y - vLebelSize.y - 10f;
                        Label.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40f, fLabelPosition_y, -1);
                        fLabelPosition_x = fLabelPosition_x + vLebelSize.x + 10f;
                    }
                }
                else
                {
                    // Reached when the cursor is already beyond the limit, e.g. after a single
                    // word wider than a row, so this word starts a new row.
                    fLabelPosition_x = 0f;
                    fLabelPosition_y = fLabelPosition_y - vLebelSize.y - 10f;
                    Label.transform.localPosition = new Vector3(fLabelPosition_x - (fMaxWidth / 2) + 40f, fLabelPosition_y, -1);
                    Label.SetActive(false);
                    fLabelPosition_x = fLabelPosition_x + vLebelSize.x + 10f;
                }
            }
        }
    }
    // 문장의 갯수에 따라 문장출력
    void MakeRandomSequenceButton()
    {
        // Creates one active button per shuffled word, each row 75 high plus 10 spacing, wrapping
        // at fMaxWidth, with each button's width taken from its word's printed width.
        listButtonObj = new ArrayList();

        fBtnPosition_x = 0f;
        fBtnPosition_y = 0f;

        for (int i = 0; i < arrButtonWords.Length; i++)
        {
            GameObject Button = Instantiate(Prefab_Button) as GameObject;
            listButtonObj.Add(Button);
            Button.GetComponent<UIButton>().transform.Find("Label").gameObject.GetComponent<UILabel>().text = arrButtonWords[i].ToString();
            Button.transform.parent = parent_Ex_Button.transform;
            Button.GetComponent<UIButton>().transform.Find("Label").gameObject.GetComponent<UILabel>().MakePixelPerfect();
            Button.GetComponentInChildren<UILabel>().UpdateNGUIText();

            // This size is not multiplied by font size, unlike in MakeExampleSentence.
            Vector3 vLebelSize = NGUIText.CalculatePrintedSize(Button.GetComponentInChildren<UILabel>().text);
            
            // Wraps before placing when the previous button left the cursor at or beyond the
            // limit.
            if (fBtnPosition_x >= fMaxWidth)
            {
                fBtnPosition_x = 0f;
                fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10f;
            }
            
            Button.transform.localPosition = new Vector3(fBtnPosition_x - (fMaxWidth / 2), fBtnPosition_y, -1);
            Button.transform.localScale = Vector3.one;

            // A 20-wide word gives 20 + 40 + 40 = 100 < 106, so the button is 75 wide; a 60-wide
            // word gives 140, so the button is 60 + 40 = 100 wide.
            if (vLebelSize.x + fButton_In_Label_Margin + 40f < fButton_Default_Width)
            {
                fButton_width = 75;
            }
            else
            {
                fButton_width = vLebelSize.x + fButton_In_Label_Margin;
            }

            Button.transform.Find("Background").gameObject.GetComponent<UISprite>().width = (int)(fButton_width);
            Button.transform.Find("Background").gameObject.GetComponent<UISprite>().height = (int)(fButton_Default_Height);
            
            // Shifts the label right by half the spare width, (75 - 20) / 2 = 27.5 for the 20-wide
            // example.
            Button.GetComponent<UIButton>().transform.Find("Label").gameObject.GetComponent<UILabel>().transform.localPosition = new Vector3((fButton_width - vLebelSize.x) / 2, 0, -1);

            int depth = NGUITools.CalculateNextDepth(Button);

            // Change the depth of a Box Collider to match the background widget.
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(Button.transform);
            // Only the x of this centre is kept; the collider is flattened to zero depth and sized
            // to the button's widget bounds.
            Vector3 center = b.center + Vector3.back * (depth * 0.25f);
            Button.GetComponent<BoxCollider>().center = new Vector3(center.x, 0, 0);
            Button.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0);

            Button.SetActive(true);
            fBtnPosition_x = fBtnPosition_x + Button.transform.Find("Background").gameObject.GetComponent<UISprite>().width + 10f;


            // If this button overran the row, it moves to the start of the next row and the cursor
            // goes just past it.
            if (fBtnPosition_x > fMaxWidth)
            {
                fBtnPosition_x = 0f;
                fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10f;
                Button.transform.localPosition = new Vector3(fBtnPosition_x - (fMaxWidth / 2), fBtnPosition_y, -1);
                fBtnPosition_x = fBtnPosition_x + Button.transform.Find("Background").gameObject.GetComponent<UISprite>().width + 10f;
            }
        }
    }

    void RandomIndexNumber(int iMaxNumber)
    {
        string[] array = arrButtonWords;
        ExtensionMethods.ShuffleArray(array);
    }

    void ButtonEvent(GameObject ButtonObj)
    {
        int iCount = 0;
        string strTemp = ButtonObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text;
        foreach (GameObject LabelObject in listLabelObj)
        {
            if (!LabelObject.activeSelf)
            {
                if (LabelObject.GetComponent<UILabel>().text == strTemp)
                {
                    LabelObject.SetActive(true);
                    LabelObject.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    // Tells the calling button that the press matched; the button writes Y before
                    // sending and reads this value right after.
                    PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE", "N");

                    LabelAnswer.GetComponent<UILabel>().text = LabelAnswer.GetComponent<UILabel>().text + " " + strTemp;
                    // Praise only on the first correct word; later matches leave strTutoKey and
                    // the panels unchanged.
                    if (isCorrOk == false)
                    {
                        strTutoKey = "TUT_CORRECT";
                        MainMentNext();
                    }
                    break;
                }
                else
                {
                    // A mismatch overrides whatever step the dialog was in and shows the
                    // wrong-answer dialog.
                    strTutoKey = "TUT_INCORRECT_WAIT";
                    MainMentNext();
                    break;
                }

            }
        }

        // When no label is hidden any more, the sentence is complete and the ending sequence
        // starts.
        foreach (GameObject LabelObject in listLabelObj)
        {
            if (!LabelObject.activeSelf)
            {
                iCount = iCount + 1;
            }
        }

        if (iCount == 0)
        {
            StartCoroutine("PlayCorrectSount");
        }
    }

    /// <summary>
    /// Fades the tutorial music to 0 over 0.6 s, plays the completion sound, waits 2 s, fades the
    /// music back to 0.3, then moves the dialog to its final step.
    /// </summary>
    IEnumerator PlayCorrectSount()
    {
        AudioSource _source = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (_source != null)
        {
            SoundManager.TweenVolumeTo(_source, 0f, 0.6f);
        }
        SoundManager.PlaySound(Sound.TUT_WR);
        
        yield return new WaitForSeconds(2f);

        SoundManager.TweenVolumeTo(_source, 0.3f, 0.6f);
        strTutoKey = "TUT_GAME_END";
        MainMentNext();
    }

    /// <summary>
    /// Blinks all three next buttons between magenta and white, 0.4 s each way; the loop never
    /// exits on its own.
    /// </summary>
    IEnumerator EffectButton()
    {
        while (true)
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
    /// Handler for the first dialog's next button: builds the puzzle, hides that dialog's
    /// grandparent panel and shows the main dialog with its skip button. strTutoKey becomes TUT_01,
    /// so the next MainMentNext call opens the non-character panel.
    /// </summary>
    void MentNextButton()
    {
        SettingArrData();
        strTutoKey = "TUT_01";
        MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
        MainMent.SetActive(true);
        MainMentBtnSkip.SetActive(true);
        UILocalize _tmpLocalize = MainMentLabel.GetComponent<UILocalize>();
        _tmpLocalize.key = "TUTO_SENT_BASIC_2";
        _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
    }

    /// <summary>
    /// Stops the tutorial music and loads the SC_SM_BAS scene; reached from the skip button or from
    /// the SKIP step.
    /// </summary>
    void MentSkipButton()
    {
        AudioSource _source = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (_source != null)
        {
            _source.Stop();
        }
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS.Attribute(), true);
        }
    }

    /// <summary>
    /// Advances the dialog by strTutoKey along these paths: TUT_01 then TUT_02 then hide;
    /// TUT_INCORRECT_WAIT then TUT_INCORRECT then hide; TUT_CORRECT then TUT_CORRECT_CONTINUE then
    /// TUT_CORRECT_HIDE_NON then hide; TUT_GAME_END then SKIP then scene load. Steps that only hide
    /// a panel keep the key, so extra presses just hide again, and unknown keys do nothing.
    /// </summary>
    void MainMentNext() 
    {
        if (strTutoKey == "TUT_01")
        {
            MainMent.SetActive(false);
            NonCharMentBG.transform.parent.gameObject.SetActive(true);
            UILocalize _tmpLocalize = NonCharMentLabel.GetComponent<UILocalize>();
            _tmpLocalize.key = "TUTO_SENT_BASIC_3";
            _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
            strTutoKey = "TUT_02";
        }
        else if (strTutoKey == "TUT_02")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
        }
        else if (strTutoKey == "TUT_INCORRECT_WAIT")
        {
            MainMent.SetActive(true);
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
            UILocalize _tmpLocalize = MainMentLabel.GetComponent<UILocalize>();
            _tmpLocalize.key = "TUTO_SENT_BASIC_4";
            _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
            strTutoKey = "TUT_INCORRECT";
        }
        else if (strTutoKey == "TUT_INCORRECT")
        {
            MainMent.SetActive(false);
        }
        else if (strTutoKey == "TUT_CORRECT")
        {
            // Marks the praise as shown so ButtonEvent skips it on later correct words.
            isCorrOk = true;
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
            MainMent.SetActive(true);
            UILocalize _tmpLocalize = MainMentLabel.GetComponent<UILocalize>();
            _tmpLocalize.key = "TUTO_SENT_BASIC_5";
            _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
            strTutoKey = "TUT_CORRECT_CONTINUE";
        }
        else if (strTutoKey == "TUT_CORRECT_CONTINUE")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(true);
            MainMent.SetActive(false);
            UILocalize _tmpLocalize = NonCharMentLabel.GetComponent<UILocalize>();
            _tmpLocalize.key = "TUTO_SENT_BASIC_6";
            _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
            strTutoKey = "TUT_CORRECT_HIDE_NON";
        }
        else if (strTutoKey == "TUT_CORRECT_HIDE_NON")
        {
            NonCharMentBG.transform.parent.gameObject.SetActive(false);
        }
        else if (strTutoKey == "TUT_GAME_END")
        {
            MainMent.SetActive(true);
            NonCharMentLabel.transform.parent.gameObject.SetActive(false);
            UILocalize _tmpLocalize = MainMentLabel.GetComponent<UILocalize>();
            _tmpLocalize.key = "TUTO_SENT_BASIC_5";
            _tmpLocalize.value = Localization.Get(_tmpLocalize.key);
            strTutoKey = "SKIP";
        }
        else if (strTutoKey == "SKIP")
        {
            // Loads the next scene, then destroys the puzzle's labels and buttons.
            MentSkipButton();
            DeleteLabelObject();
        }
    }

    /// <summary>
    /// Empty; it exists only to hold the StepScoreEnd subscription.
    /// </summary>
    private void StepScoreEnd(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// Clears the static mode flag so word buttons count wrong answers against the gauge again, and
    /// stops the music. A new EventHandler with the same target and method compares equal to the
    /// one added in Start, so the unsubscribe matches it.
    /// </summary>
    void OnDestroy()
    {
        
        isSentenceMakingBasicTutorialMode = false;

        AudioSource _source = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
        if (_source != null)
        {
            _source.Stop();
        }
        GameScore_Multiscreen.StepScoreEnd -= new EventHandler(this.StepScoreEnd);
    }
}
