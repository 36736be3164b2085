/*
 * Builds one dictation round. A sentence is laid out as word labels, words marked hidden are
 * replaced by underlines, and the player rebuilds each hidden word letter by letter, in sentence
 * order. set_label and set_label_state supply the words and their show/hide flags and must run
 * before InitData. InitData sizes the panels from the camera and screen, removes earlier objects,
 * lays out the sentence, sets the time budget and prepares the first hidden word. Outside country
 * code JP, letters come from the keyboard through Update; with JP, sorted letter buttons are laid
 * out instead. BtnLabelToInputText checks each letter, reveals finished words, and at the end
 * stores the result in PlayerPrefs and signals the gauge and score objects.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class Dict_Sequence03_Setting : MonoBehaviour {
    /// <summary>
    /// Horizontal gap between word labels. MakeExampleSentence counts it once between words when
    /// measuring, and once after each word when placing.
    /// </summary>
    private float fLabel_word_Margin = 40f;
    /// <summary>
    /// Vertical gap added below a line's height when a word wraps to the next line.
    /// </summary>
    private float fLabel_line_Margin = 10f;
    public GameObject Prefab_Label;
    public GameObject Prefab_Button;

    /// <summary>
    /// The hidden word being rebuilt, reduced to ASCII letters, digits and inner apostrophes.
    /// BtnLabelToInputText compares input against it one character at a time.
    /// </summary>
    private string strChar;
    /// <summary>
    /// Characters of strChar, one per button; sorted when the country code is JP.
    /// </summary>
    private char[] alphabet;

    private float fLabelPosition_x;
    private float fLabelPosition_y;
    private float fBtnPosition_x;
    private float fBtnPosition_y;

    /// <summary>
    /// Usable width for the sentence. InitData replaces the default 1000 with the top panel's width
    /// minus 50 before the sentence is laid out.
    /// </summary>
    private float fMaxWidth = 1000f;
    private string strSentence = "";

    public GameObject Label_Width;
    public GameObject parent_Ex_Sentence;
    public GameObject parent_Ex_Button;

    public GameObject InputBox;
    public Camera cameraOthSize;
    public GameObject TopLabelBG;
    public GameObject BottomBG;

    public GameObject TimeGauage;
    public GameObject StepScoreEvent;

    public GameObject PCMODE_Image;
    public GameObject CursorLabel;

    /// <summary>
    /// Word labels in sentence order; hidden ones stay inactive until their word is completed.
    /// </summary>
    private System.Collections.ArrayList listLabelObj;
    /// <summary>
    /// One entry per word, in the same order as arrExSentenceWords; see set_label_state for the
    /// format.
    /// </summary>
    private System.Collections.ArrayList arrLabelState;
    private System.Collections.ArrayList listButtonObj;

    private System.Collections.ArrayList listBGLCR;
    /// <summary>
    /// Underline sprites drawn under hidden words.
    /// </summary>
    private System.Collections.ArrayList listBGUL;

    /// <summary>
    /// Index into strChar of the next expected character.
    /// </summary>
    private int iLoopCount;
    /// <summary>
    /// Index into arrActiveFalseWords of the word being rebuilt.
    /// </summary>
    private int iLoopWords;

    private string[] arrExSentenceWords;
    /// <summary>
    /// Hidden words in sentence order; the spell count and time budget are computed from them.
    /// </summary>
    private System.Collections.ArrayList arrActiveFalseWords;

    private UILabel ipbLabel;

    /// <summary>
    /// Set after a word is finished and the next one prepared, so the next input first clears the
    /// input label.
    /// </summary>
    private bool _isMakeWordState;
    /// <summary>
    /// Keeps the cursor blink loop in OnPcModeCursor running while true.
    /// </summary>
    private bool _isCorsorState;

    /// <summary>
    /// True while keyboard input is accepted. It is cleared when a popup opens or the last word is
    /// done, and set again by event_ok or InitData.
    /// </summary>
    private bool _isShowPopupState = true;
    /// <summary>
    /// Input label text with its color tags stripped, used to tell whether a grey apostrophe hint
    /// is already shown.
    /// </summary>
    private string _removeSpecialString = "";

    private GameObject _dictation_soundTimeGauage;
    /// <summary>
    /// Z depth given to sentence labels; the overflow branch of the wrapped layout uses -1 instead.
    /// </summary>
    private float _itemLocalPositionZ = -3f;

    private string _soundPath = "";
    public GameObject Mp3Button;

    void Awake() {
        // The gauge is looked up by tag; MakeExampleSentence and BtnLabelToInputText write its
        // total and remaining time.
        _dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
        Input.imeCompositionMode = IMECompositionMode.Off;
    }

    void Update() {
        // With country code JP the keyboard is ignored here, and input comes through the letter
        // buttons.
        if (ValueManager.getInstance.OnCountryCode != "JP" && !string.IsNullOrEmpty(Input.inputString) && _isShowPopupState == true) {
            // A character outside printable ASCII is taken to mean a non-English keyboard layout.
            // Input is then locked until the popup's OK handler sets _isShowPopupState back. Space,
            // Backspace and Enter are skipped.
            foreach (char ch in Input.inputString) {
                // showPopup below can lock input partway through the string; the remaining
                // characters of this frame are then dropped.
                if (_isShowPopupState == false) {
                    break;
                }

                if (ch == ' ' || ch == '\b' || ch == '\n' || ch == '\r') {
                    continue;
                }

                string key = ch.ToString();

                if (IsKeyboardStateEnglish(key)) {
                    // Clearing the flag ends the blink loop at its next check, which leaves the
                    // cursor hidden.
                    _isCorsorState = false;
                    StopCoroutine (OnPcModeCursor ());
                    BtnLabelToInputText (key);
                } else {
                    _isShowPopupState = false;
                    showPopup("STUDY_DICTATION_KEYBOARDTYPE_ERROR");
                }
            }
        }
    }

    public void SetSoundPath(string path) {
        _soundPath = path;
    }

    public void Mp3PlayButtonEvent () {
        // Handlers are added on each press and removed in OnPlayFinished, so one press gives one
        // play and one re-enable.
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.OnPlayFinished += OnPlayFinished;
        MP3Player.Open(_soundPath);
    }

    void OnOpenFinished (object sender, EventArgs e) {
        MP3Player.Play();
        // The button stays disabled during playback until OnPlayFinished enables it again.
        Mp3Button.transform.Find("Mp3PlayButton").GetComponent<UIButton>().Disable();
    }

    void OnPlayFinished (object sender, EventArgs e) {
        Mp3Button.transform.Find("Mp3PlayButton").GetComponent<UIButton>().Enable();
        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayFinished -= OnPlayFinished;
    }

    /// <summary>
    /// Joins the words with single spaces into strSentence, which InitData shows in Label_Width;
    /// must run before InitData.
    /// </summary>
    private void set_label(string[] arrList) {
        this.arrExSentenceWords = arrList;

        for (int i = 0; i < arrExSentenceWords.Length; i++) {
            if (i == 0) {
                strSentence += arrExSentenceWords[i];
            } else {
                strSentence = strSentence + " " + arrExSentenceWords[i];
            }
        }
    }

    /// <summary>
    /// Keeps a reference to the caller's list, not a copy. Entries are matched by ToString()
    /// against lowercase "true", so the string "true" shows a word. Anything else hides it,
    /// including a boxed bool true, which prints "True". The list must match arrExSentenceWords in
    /// length.
    /// </summary>
    private void set_label_state(System.Collections.ArrayList arrList) {
        arrLabelState = new System.Collections.ArrayList();
        arrLabelState = arrList;
    }

    /// <summary>
    /// Resets a round, and the order of steps matters. fMaxWidth must be set before
    /// MakeExampleSentence, which fills arrActiveFalseWords for MakeRandomSequenceButton.
    /// DeleteLabelObject must remove the previous objects before their lists are replaced.
    /// </summary>
    private void InitData() {
        // Removes handlers left from a playback that did not finish, so a later press does not
        // fire them twice.
        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayFinished -= OnPlayFinished;
        Mp3Button.transform.Find("Mp3PlayButton").GetComponent<UIButton>().Enable();

        _isShowPopupState = true;

        ComboManager.getInstance.Init();

        iLoopWords = 0;

        this.ipbLabel = InputBox.transform.Find("Label").GetComponent<UILabel>();
        this.ipbLabel.text = "";

        /* set top label position, size */
        TopLabelBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2) + 95, 285, 0);
        // Let W be orthographicSize * Screen.width. The top panel's x is -W/2 + 95 and its width
        // is W - 115. For W = 1280 that gives x = -545 and width 1165, so fMaxWidth below becomes
        // 1115.
        TopLabelBG.GetComponent<UISprite>().width = (int)((cameraOthSize.orthographicSize * Screen.width) - 20 - 95);
        TopLabelBG.GetComponent<UISprite>().height = 150;

        /* set bottom bg position, size */
        BottomBG.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2) + 70, -233f, 1);
        BottomBG.GetComponent<UISprite>().width = (int)((cameraOthSize.orthographicSize * Screen.width) - 70);
        BottomBG.GetComponent<UISprite>().height = 255;

        /* set inputbox */
        InputBox.GetComponent<UIInput>().value = "";
        // The input box starts at -W/2 + 180, with background width W - 260; for W = 1280 that is
        // x = -460 and width 1020.
        InputBox.transform.localPosition = new Vector3((-cameraOthSize.orthographicSize * Screen.width / 2) + (100 + 80), -19, 0);
        InputBox.transform.Find("Background").GetComponent<UISprite>().width = (int)((cameraOthSize.orthographicSize * Screen.width) - 100 - 160);
        InputBox.transform.Find("Background").GetComponent<UISprite>().height = 114;

        // The text label and the blinking cursor sit at half the background width; the collider
        // below is centred and sized to match the background.
        InputBox.transform.Find("Label").transform.localPosition = new Vector3(InputBox.transform.Find("Background").GetComponent<UISprite>().width / 2, 0, -2);
        CursorLabel.transform.localPosition = InputBox.transform.Find("Label").transform.localPosition;

        InputBox.GetComponent<BoxCollider>().center = new Vector3(InputBox.transform.Find("Background").GetComponent<UISprite>().width / 2, 0, 0);
        InputBox.GetComponent<BoxCollider>().size = new Vector3(InputBox.transform.Find("Background").GetComponent<UISprite>().width, InputBox.transform.Find("Background").GetComponent<UISprite>().height, 0);

        /* 예문 length 최대 값 */
        fMaxWidth = TopLabelBG.GetComponent<UISprite>().width - 50;

        // The play button sits 50 right of the top panel's x, and half the bottom panel's height
        // (127.5) below its y.
        Mp3Button.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 50, TopLabelBG.transform.localPosition.y - (BottomBG.GetComponent<UISprite>().height / 2f), TopLabelBG.transform.localPosition.z);

        // Outside JP the keyboard is used: the bottom button panel is hidden and the cursor starts
        // blinking.
        if (ValueManager.getInstance.OnCountryCode != "JP") {
            PCMODE_Image.SetActive (true);
            BottomBG.SetActive (false);

            _isCorsorState = true;
            StartCoroutine (OnPcModeCursor ());
        }

        this.Label_Width.GetComponent<UILabel>().text = strSentence;
        this.DeleteLabelObject();
        this.MakeExampleSentence();
        this.MakeRandomSequenceButton();
    }

    /// <summary>
    /// Toggles CursorLabel every 0.4 seconds until _isCorsorState is false, then hides it.
    /// </summary>
    private IEnumerator OnPcModeCursor () {
        while (_isCorsorState == true) {
            if (CursorLabel.activeSelf == false) {
                CursorLabel.SetActive (true);
            }

            yield return new WaitForSeconds (0.4F);

            if (CursorLabel.activeSelf == true) {
                CursorLabel.SetActive (false);
            }

            yield return new WaitForSeconds (0.4F);
        }

        CursorLabel.SetActive (false);
    }

    /// <summary>
    /// Destroys the objects made by the last layout; the null checks cover a first call before any
    /// layout has run.
    /// </summary>
    public void DeleteLabelObject() {
        if (listLabelObj != null) {
            foreach (GameObject go in listLabelObj) {
                NGUITools.Destroy(go);
            }
        }

        if (listBGLCR != null) {
            foreach (GameObject go in listBGLCR) {
                NGUITools.Destroy(go);
            }
        }

        if (listBGUL != null) {
            foreach (GameObject go in listBGUL) {
                NGUITools.Destroy (go);
            }
        }

        if (listButtonObj != null) {
            foreach (GameObject go in listButtonObj) {
                NGUITools.Destroy(go);
            }
        }
    }

    /// <summary>
    /// Lays out the sentence in two passes. First each word is measured with a throwaway label.
    /// Then real labels are placed left to right, and a new line starts when the running x passes
    /// fMaxWidth.
    /// </summary>
    private void MakeExampleSentence() {
        listLabelObj = new System.Collections.ArrayList();

        /* 처음 보여줄 예문의 사이즈를 계산하기 위한 작업 */
        arrActiveFalseWords = new System.Collections.ArrayList();

        /* 비우기로 만든 이미지 배열 */
        listBGLCR = new System.Collections.ArrayList();
        listBGUL = new System.Collections.ArrayList();

        this.fLabelPosition_x = 0;
        this.fLabelPosition_y = 0;

        // Gaps between words: n words have n - 1 margins, so 5 words start the total at 160 before
        // label widths are added.
        float fTotalWidth = (arrExSentenceWords.Length - 1) * this.fLabel_word_Margin;

        /* 예문 label wrap */
        for (int i = 0; i < arrExSentenceWords.Length; i++) {
            GameObject goTempLabel = (GameObject)GameObject.Instantiate(this.Prefab_Label);
            goTempLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
            goTempLabel.transform.parent = this.parent_Ex_Sentence.transform;
            // Size is measured after the label is parented and its NGUI text settings refreshed,
            // so the width matches what is drawn.
            goTempLabel.GetComponent<UILabel>().MakePixelPerfect();
            goTempLabel.GetComponent<UILabel>().UpdateNGUIText();

            Vector3 labelSize = NGUIText.CalculatePrintedSize(goTempLabel.GetComponent<UILabel>().text);
            fTotalWidth += labelSize.x;

            // Each measuring label is destroyed right away; only the total width is kept.
            NGUITools.Destroy(goTempLabel);
        }

        // A sentence narrower than fMaxWidth starts at y = 0; a wider one starts at y = 40, and
        // its extra lines go below.
        if (fTotalWidth < fMaxWidth) {
            /* wrap 되지 않은 예문 화면에 뿌리기 */
            for (int i = 0; i < arrExSentenceWords.Length; i++) {
                GameObject goSentenceLabel = (GameObject)GameObject.Instantiate(this.Prefab_Label);
                listLabelObj.Add(goSentenceLabel);

                goSentenceLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
                goSentenceLabel.transform.parent = this.parent_Ex_Sentence.transform;
                goSentenceLabel.GetComponent<UILabel>().MakePixelPerfect();
                goSentenceLabel.GetComponent<UILabel>().UpdateNGUIText();

                Vector3 a = NGUIText.CalculatePrintedSize(goSentenceLabel.GetComponent<UILabel>().text);

                // Words are placed from x = -fMaxWidth/2 + margin; with fMaxWidth 1000 and margin
                // 40, the first word lands at -460.
                goSentenceLabel.transform.localPosition = new Vector3(this.fLabelPosition_x - (this.fMaxWidth / 2) + this.fLabel_word_Margin, this.fLabelPosition_y, this._itemLocalPositionZ);
                this.fLabelPosition_x = this.fLabelPosition_x + a.x + this.fLabel_word_Margin;

                // The running x counts a margin after every word, one more than fTotalWidth does.
                // A sentence within one margin of fMaxWidth can therefore still move its last word
                // down here.
                if (fLabelPosition_x > fMaxWidth) {
                    fLabelPosition_x = 0;
                    // Wrap example: at running x 900, a 120-wide word is first placed at 440 and x
                    // becomes 1060 > 1000. The word is moved to x -460 on a line lower by its
                    // height + 10, and x becomes 160.
                    fLabelPosition_y = fLabelPosition_y - a.y - this.fLabel_line_Margin;
                    goSentenceLabel.transform.localPosition = new Vector3(this.fLabelPosition_x - (this.fMaxWidth / 2) + this.fLabel_word_Margin, this.fLabelPosition_y, this._itemLocalPositionZ);
                    this.fLabelPosition_x = this.fLabelPosition_x + a.x + this.fLabel_word_Margin;
                }

                // Hidden words stay in the list but inactive. They are recorded in sentence order
                // and get an underline at their place.
                if (arrLabelState[i].ToString() == "true") {
                    goSentenceLabel.SetActive(true);
                } else {
                    goSentenceLabel.SetActive(false);

                    arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());
                    MakeEmptyLabelBG (goSentenceLabel, a);
                }
            }
        } else {
            this.fLabelPosition_y = 40;

            /* wrap 된 예문 화면에 뿌리기 */
            for (int i = 0; i < arrExSentenceWords.Length; i++) {
                GameObject goSentenceLabel = (GameObject)GameObject.Instantiate(this.Prefab_Label);
                listLabelObj.Add(goSentenceLabel);
                goSentenceLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
                goSentenceLabel.transform.parent = this.parent_Ex_Sentence.transform;
                goSentenceLabel.GetComponent<UILabel>().MakePixelPerfect();
                goSentenceLabel.GetComponent<UILabel>().UpdateNGUIText();

                Vector3 a = NGUIText.CalculatePrintedSize(goSentenceLabel.GetComponent<UILabel>().text);

                if (this.fLabelPosition_x <= fMaxWidth) {
                    goSentenceLabel.transform.localPosition = new Vector3(this.fLabelPosition_x - (this.fMaxWidth / 2) + this.fLabel_word_Margin, this.fLabelPosition_y, this._itemLocalPositionZ);
                    this.fLabelPosition_x = this.fLabelPosition_x + a.x + this.fLabel_word_Margin;

                    if (fLabelPosition_x > fMaxWidth) {
                        fLabelPosition_x = 0;
                        fLabelPosition_y = fLabelPosition_y - a.y - this.fLabel_line_Margin;
                        goSentenceLabel.transform.localPosition = new Vector3(this.fLabelPosition_x - (this.fMaxWidth / 2) + this.fLabel_word_Margin, this.fLabelPosition_y, this._itemLocalPositionZ);
                        this.fLabelPosition_x = this.fLabelPosition_x + a.x + this.fLabel_word_Margin;
                    }

                    if (arrLabelState[i].ToString() == "true") {
                        goSentenceLabel.SetActive(true);
                    } else {
                        goSentenceLabel.SetActive(false);

                        arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());

                        MakeEmptyLabelBG (goSentenceLabel, a);
                    }
                } else {
                    // Reached only when x is already past fMaxWidth before placing. That happens
                    // after a single word wider than fMaxWidth was moved to a line of its own;
                    // this word then starts another line.
                    this.fLabelPosition_x = 0;
                    this.fLabelPosition_y = fLabelPosition_y - a.y - this.fLabel_line_Margin;

                    // This branch places the label at z -1 instead of _itemLocalPositionZ.
                    goSentenceLabel.transform.localPosition = new Vector3(this.fLabelPosition_x - (this.fMaxWidth / 2) + this.fLabel_word_Margin, this.fLabelPosition_y, -1);

                    if (arrLabelState[i].ToString() == "true") {
                        goSentenceLabel.SetActive(true);
                    } else {
                        goSentenceLabel.SetActive(false);

                        arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());
                        MakeEmptyLabelBG (goSentenceLabel, a);
                    }

                    this.fLabelPosition_x = this.fLabelPosition_x + a.x + this.fLabel_word_Margin;
                }
            }
        }

        string strTempChar = "";
        foreach (string tempString in arrActiveFalseWords) {
            strTempChar = strTempChar + tempString;
        }

        // The spell count is the number of characters in all hidden words as written, punctuation
        // included, unlike strChar, which drops it.
        PlayerPrefs.SetInt("DICT_SE03_SPELL_COUNT", strTempChar.Length);

        float fDefaultTimes = 1.3f;
        float fDefaultKoTimes = 1.0f;

        if (ValueManager.getInstance.OnCountryCode == "JP") {
            fDefaultTimes = 0.9f;
            fDefaultKoTimes = 0.7f;
        }

        Study_TimeGauage_Manager.fNowTime = 0;

        if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE"))) {
            // Time budget = characters × per-character time × fDifficulty × 1.3. For 10 characters
            // in BASIC mode outside JP with fDifficulty 1: 10 × 1.3 × 1 × 1.3 = 16.9. In JP BASIC
            // mode the same word gives 10 × 0.9 × 1.3 = 11.7.
            Study_TimeGauage_Manager.fTotalTime = (float)strTempChar.Length * fDefaultTimes * Dict_sound_progress.fDifficulty * 1.3f;
        } else {
            Study_TimeGauage_Manager.fTotalTime = (float)strTempChar.Length * fDefaultKoTimes * Dict_sound_progress.fDifficulty * 1.3f;
        }

        // Stored scaled by 1000, so 16.9 becomes 16900; BtnLabelToInputText subtracts runLifeTime
        // from the same scaled value.
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000;
    }

    /// <summary>
    /// Draws a 3-high underline for a hidden word. It starts 5 left of the label's x and is 10
    /// wider than the word.
    /// </summary>
    private void MakeEmptyLabelBG(GameObject Obj, Vector3 size) {
        float fX = 0f;
        float fY = 0f;
        float fRangeX = 0f;

        fX = Obj.transform.localPosition.x;
        fY = Obj.transform.localPosition.y;
        fRangeX = size.x;

        GameObject goTemp = (GameObject)GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Dict_Label_BgUnderLine"));
        listBGUL.Add(goTemp);

        goTemp.transform.parent = parent_Ex_Sentence.transform;
        goTemp.transform.localScale = new Vector3(1, 1, 1);
        goTemp.GetComponent<UISprite>().width = (int)(fRangeX + 10);
        goTemp.GetComponent<UISprite>().height = 3;
        // y = label y - height/2 + 3, so for a 40-high word at y 0 the line sits at -17.
        goTemp.transform.localPosition = new Vector3(fX - 5, fY - (size.y / 2f) + 3, 0);
    }

    /* MakeRandomSequenceButton : 뿌려준 예문에 맞는 랜덤 버튼을 뿌려줌 */
    private void MakeRandomSequenceButton() {
        // Prepares the hidden word at iLoopWords, so arrActiveFalseWords must hold an entry at
        // that index; with no hidden words the indexer throws.
        listButtonObj = new System.Collections.ArrayList();

        this.fBtnPosition_x = 0;
        this.fBtnPosition_y = 72;

        iLoopCount = 0;

        strChar = arrActiveFalseWords[iLoopWords].ToString().Trim().Replace(" ", "");
        // Keeps only the ASCII letters, digits and apostrophes of the original word, so "Don't!"
        // becomes "Don't" and "rock-n-roll" becomes "rocknroll".
        strChar = Regex.Replace(arrActiveFalseWords[iLoopWords].ToString(), "[^a-zA-Z0-9\']", "");

        // One leading and one trailing apostrophe are dropped, so "'tis'" becomes "tis", while
        // inner ones as in "don't" must be entered. A lone "'" leaves an empty word, which the
        // next input completes because iLoopCount 0 already equals its length.
        if (strChar.StartsWith("'")) {
            strChar = strChar.Substring(1, strChar.Length - 1);
        }

        if (strChar.EndsWith("'")) {
            strChar = strChar.Substring(0, strChar.Length - 1);
        }

        alphabet = strChar.ToCharArray();

        // Outside JP no buttons are made; the cleaned word is only used for keyboard checks.
        if (ValueManager.getInstance.OnCountryCode != "JP") {
            return;
        }

        // Buttons appear in ordinal sorted order, not in spelling order. "Don't" gives ', D, n, o,
        // t, because the apostrophe and capitals sort before lowercase letters.
        Array.Sort(alphabet);

        // Up to 8 letters form one row, starting at panel centre - (54n - 2) + 60. For 5 letters
        // that is centre - 208; a single letter starts at the centre.
        if (alphabet.Length <= 8) {
            this.fBtnPosition_x = this.BottomBG.transform.localPosition.x + (this.BottomBG.GetComponent<UISprite>().width / 2);
            this.fBtnPosition_y = this.BottomBG.transform.localPosition.y;

            if (alphabet.Length != 1) {
                this.fBtnPosition_x = this.BottomBG.transform.localPosition.x + (this.BottomBG.GetComponent<UISprite>().width / 2) - (((53 * alphabet.Length) - 1) + (1 * (alphabet.Length - 1))) + 60;
            }
        } else {
            // More than 8 letters start 68 right of the panel's x and 50 above its y, in rows of
            // 8.
            this.fBtnPosition_x = this.BottomBG.transform.localPosition.x + 53 + 15;
            this.fBtnPosition_y = this.BottomBG.transform.localPosition.y + 50;
        }

        for (int i = 0; i < alphabet.Length; i++) {
            if (alphabet.Length <= 8) {
                /* 예문의 길이가 짧은 문장(8글자 이내)을 구성하는 버튼 : 한줄 구성 */
                GameObject goButton = (GameObject)GameObject.Instantiate(this.Prefab_Button);
                listButtonObj.Add(goButton);

                goButton.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().text = alphabet[i].ToString();
                goButton.transform.parent = this.parent_Ex_Button.transform;
                goButton.transform.localScale = Vector3.one;
                goButton.transform.localPosition = new Vector3(this.fBtnPosition_x, this.fBtnPosition_y, 0);
                // Each button advances x by its background width + 2.
                this.fBtnPosition_x = this.fBtnPosition_x + goButton.transform.Find("Background").GetComponent<UISprite>().width + 2;

                int depth = NGUITools.CalculateNextDepth(goButton);
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(goButton.transform);
                goButton.GetComponent<BoxCollider>().center = b.center + Vector3.back * (depth * 0.25f);
                goButton.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0);
            } else {
                /* 예문의 길이가 긴 문장(8글자 이상)을 구성하는 버튼 : 두줄 구성 */
                GameObject goButton = (GameObject)GameObject.Instantiate(this.Prefab_Button);
                listButtonObj.Add(goButton);

                goButton.GetComponent<UIButton>().transform.Find("Label").GetComponent<UILabel>().text = alphabet[i].ToString();
                goButton.transform.parent = this.parent_Ex_Button.transform;
                goButton.transform.localScale = Vector3.one;

                // Every 8th button (index 8, 16, ...) starts a new row, lower by the button height
                // + 7; 12 letters give rows of 8 and 4.
                if ((i % 8 == 0) && (i != 0)) {
                    this.fBtnPosition_x = this.BottomBG.transform.localPosition.x + 53 + 15;
                    this.fBtnPosition_y = this.fBtnPosition_y - goButton.transform.Find("Background").GetComponent<UISprite>().height - 7;
                }

                goButton.transform.localPosition = new Vector3(this.fBtnPosition_x, this.fBtnPosition_y, 0);
                this.fBtnPosition_x = this.fBtnPosition_x + goButton.transform.Find("Background").GetComponent<UISprite>().width + 2;

                int depth = NGUITools.CalculateNextDepth(goButton);
                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(goButton.transform);
                goButton.GetComponent<BoxCollider>().center = b.center + Vector3.back * (depth * 0.25f);
                goButton.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0);
            }
        }
    }

    /// <summary>
    /// Checks one input character against the current word. A match advances iLoopCount. A finished
    /// word is revealed and the next one prepared, and after the last word the step ends. Each call
    /// counts a click in PlayerPrefs and updates the combo.
    /// </summary>
    private void BtnLabelToInputText(string strText) {
        /* 랜덤으로 출제된 단어와 입력한 알파벳 순서가 맞는지 체크하기 */
        int iClickCount = PlayerPrefs.GetInt("DICT_SE03_CLICK_COUNT");
        iClickCount++;
        PlayerPrefs.SetInt("DICT_SE03_CLICK_COUNT", iClickCount);

        // Clears text left over from the word just finished, on the first input of the next word.
        if (this._isMakeWordState == true) {
            this._isMakeWordState = false;
            this.ipbLabel.text = "";
        }

        // Remaining time in the gauge's scaled units: total × 1000 minus runLifeTime.
        this._dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = (Study_TimeGauage_Manager.fTotalTime * 1000) - Study_TimeGauage_Manager.runLifeTime;

        // With an empty strChar no comparison happens. The word completes below, and
        // DICT_SE03_BTN_STATE keeps its previous value for the combo check.
        if (iLoopCount < strChar.Length) {
            if (strChar[iLoopCount].ToString() == strText) {
                PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "N");

                // Trace for "don't": after "n" the next expected character is an apostrophe, so
                // the hint below shows "[ffffff]don[-][808080]'[-]" and _removeSpecialString is
                // "don'". Typing "'" then strips the tags and wraps "don'" in white, rather than
                // appending a second apostrophe. "t" is appended after that.
                if ((strText == "'") && _removeSpecialString.EndsWith("'")) {
                    ipbLabel.text = ipbLabel.text.Replace("[ffffff]", "").Replace("[-]", "").Replace("[808080]", "");
                    ipbLabel.text = "[ffffff]" + ipbLabel.text + "[-]";
                } else {
                    ipbLabel.text = ipbLabel.text + strText;
                }

                // When the next expected character is an apostrophe, it is shown in grey after the
                // white typed text.
                if ((iLoopCount + 1) < strChar.Length) {
                    if (strChar[iLoopCount + 1].ToString() == "'") {
                        ipbLabel.text = "[ffffff]" + ipbLabel.text + "[-][808080]" + strChar[iLoopCount + 1].ToString() + "[-]";
                    }
                }

                // Kept free of tags so the apostrophe check above sees the plain text.
                _removeSpecialString = ipbLabel.text.Replace("[ffffff]", "").Replace("[-]", "").Replace("[808080]", "");

                iLoopCount++;
            } else {
                PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "Y");
            }
        }

        // Word complete. The first inactive label in sentence order is the word just rebuilt,
        // because hidden words are handled in that order.
        if (iLoopCount == strChar.Length) {
            iLoopCount = 0;

            foreach (GameObject goTemp in listLabelObj) {
                if (goTemp.activeSelf == false) {
                    goTemp.SetActive(true);
                    goTemp.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
                    this.ipbLabel.text = "";
                    break;
                }
            }

            foreach (GameObject goButton in listButtonObj) {
                NGUITools.Destroy(goButton);
            }

            // Last hidden word: input is locked and the index reset. DICT_CHAPTER_CLEAR becomes
            // "Y" only when DICT_DATA_LIST_NUMBER equals DICT_DATA_LIST_TOTAL_COUNT; otherwise
            // underlines are removed and "N" is stored. Both paths pause the gauge and send
            // StepClear.
            if (arrActiveFalseWords.Count - 1 == iLoopWords) {
                _isShowPopupState = false;
                this.iLoopWords = 0;
                /* 마지막 예문 문제까지 다 풀면 */
                if (PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT")) {
                    PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "Y");

                    TimeGauage.SendMessage("PauseTimeGauage");
                    StepScoreEvent.SendMessage("StepClear");
                } else {
                    if (listBGLCR != null) {
                        foreach (GameObject goTemp in listBGLCR) {
                            UnityEngine.Object.Destroy(goTemp);
                        }
                    }

                    if (listBGUL != null) {
                        foreach (GameObject goTemp in listBGUL) {
                            UnityEngine.Object.Destroy(goTemp);
                        }
                    }

                    PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "N");

                    TimeGauage.SendMessage("PauseTimeGauage");
                    StepScoreEvent.SendMessage("StepClear");
                }
            } else {
                // Next word: _isMakeWordState makes the next input clear the label first, and
                // MakeRandomSequenceButton rebuilds strChar and alphabet.
                this._isMakeWordState = true;
                this.iLoopWords = this.iLoopWords + 1;

                alphabet = null;
                strChar = null;

                this.MakeRandomSequenceButton();
            }
        }

        // The state written above decides the combo. In GAME mode a wrong character costs 0.9
        // (BASIC) or 0.7 from the gauge.
        if (PlayerPrefs.GetString("DICT_SE03_BTN_STATE").ToString() == "N") {      /* 맞추면 */
            ComboManager.getInstance.CorrectAnswer();
        } else {                                                        /* 틀리면 */
            ComboManager.getInstance.IncorrectAnswer();

            if (PlayerPrefs.GetString("DICT_GAME_MODE").ToString() == "GAME") {
                if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE"))) {
                    TimeGauage.SendMessage("MinusTimeGauage", 0.9f);
                } else {
                    TimeGauage.SendMessage("MinusTimeGauage", 0.7f);
                }
            }
        }
    }

    private bool IsKeyboardStateEnglish(string str) {
        // char.Parse throws unless the string is exactly one character, so Update passes each
        // character of Input.inputString separately. The range 33..126 is printable ASCII
        // without space.
        int c = Convert.ToInt32(char.Parse(str));

        if ((c >= 33) && (c <= 126)) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Pauses the gauge and opens an alert whose OK button sends event_ok to this object.
    /// </summary>
    private void showPopup(string msg) {
        TimeGauage.SendMessage("PauseTimeGauage");

        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Event_OK_Target", this.gameObject,
            "Event_OK_Message", "event_ok",
            "Set_Label", msg
        ));
    }

    /// <summary>
    /// Unlocks keyboard input and restarts the gauge after the popup closes.
    /// </summary>
    private void event_ok() {
        _isShowPopupState = true;
        TimeGauage.SendMessage("StartTimeGauage");
    }

    /// <summary>
    /// Stops the cursor blink and any playback when the object is destroyed.
    /// </summary>
    void OnDestroy() {
        StopAllCoroutines ();
        MP3Player.Stop ();
    }
}
