/*
 * Builds a word-ordering puzzle from a server Hashtable. PrepareSentence splits the English answer
 * into words, tags each real and fake word with its length, and shows the translated question.
 * Cast then shuffles those tokens, spawns one die prefab per token sized by length, lays the dice
 * out in rows and launches each row in turn. The static wordsOrder and currentWordIndex hold the
 * answer order and progress that SettingLabelA turns into the answer label. CheckAllDiceDown ends
 * the floor-collider flicker once every die has settled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

// 문제 폼?
public class SentenceManager : MonoBehaviour
{

    public string sentenceQ;
    public string sentenceA;
    /// <summary>
    /// Dice tokens in the form word|length, answer words first and fake words appended, then
    /// shuffled by Cast; each token becomes one die.
    /// </summary>
    public static string[] words;
    /// <summary>
    /// Answer words in sentence order, copied before the length suffix is added, so entries stay
    /// plain words such as "love".
    /// </summary>
    public static string[] wordsOrder;
    public static int fakeWordsAmount = 0;


    public float spawnHeight = 1f;

    private Vector2 startPos;

    public Camera camera;
    Vector3 cameraPosition;
    Quaternion cameraRotation;
    GameObject[] allDices;

    public GameObject wall;
    public GameObject shakeFloor;

    UILabel labelA;
    /// <summary>
    /// Launch strength per row, filled in Cast with one entry per counted row, so at most 20 rows
    /// fit.
    /// </summary>
    float[] forces = new float[20];
    /// <summary>
    /// Half the gap between neighbouring dice in world units: each die advances the layout cursor
    /// by its width plus 2 × margin.
    /// </summary>
    float margin = 0.2f;

    private MeshCollider floorCollider;

    public GameObject CalbezoLabelParent;
    public GameObject CalbezoMaxWidth;


    /// <summary>
    /// Number of answer words already placed; SettingLabelA shows this many entries of wordsOrder.
    /// </summary>
    public static int currentWordIndex = 0;

    private static string[] fakeWordsFromServer;

    void PrepareSentence(Hashtable ht)
    {
        fakeWordsAmount = 0;

        //KR
        sentenceQ = ((ht.getObject("l_trans_sent_kr", "") ?? "").ToString());
        // Only the question text is reshaped for Arabic; the English answer and the dice words are
        // left as they are.
        if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
        {
            sentenceQ = sentenceQ.ConvertToArabic();
        }
        //ENG
        sentenceA = ht["eng_sentence"].ToString();

        // Consecutive spaces inside the sentence give empty words, which later get the suffix |0
        // and the smallest die.
        words = sentenceA.Trim().Split(' ');
        wordsOrder = (string[])words.Clone();

        // Splitting an empty value still yields one empty string, which is why the check below
        // looks at the first entry.
        fakeWordsFromServer = ht["eng_fake_sent"].ToString().Split(',');

        //start OMC 단어갯수
        //Q_OMC
        for (int i = 0; i < words.Length; i++)
        {
            // Example: "apple" becomes "apple|5". Cast parses the number after '|' to pick the
            // die, so a word must not itself contain '|'.
            words[i] += "|" + words[i].ToString().Length;
        }
        if (!string.IsNullOrEmpty(fakeWordsFromServer[0]))
        {
            for (int i = 0; i < fakeWordsFromServer.Length; i++)
            {
                fakeWordsFromServer[i] += "|" + fakeWordsFromServer[i].ToString().Length; //x part of size
            }
            List<string> temp = new List<string>(words);
            temp.AddRange(fakeWordsFromServer);
            words = temp.ToArray();
        }
        //end OMC

        labelA = GameObject.FindGameObjectWithTag("SentenceQ").GetComponent<UILabel>(); 
        //ForJapanCalbezoQuestion
        if (ValueManager.getInstance.OnCountryCode == "JP")
        {
            // Starts from the normal question label's spot and pins y to -40 after setLabel; the
            // width goes in as the x scale of CalbezoMaxWidth, not as a label width.
            CalbezoLabelParent.transform.localPosition = labelA.transform.localPosition;
            CalbezoMaxWidth.transform.localScale = new Vector3(QuestionSheet.sheetWidth - 125, 1, 1);
            CalbezoLabelParent.SendMessage("setLabel", sentenceQ);
            CalbezoLabelParent.transform.localRotation = Quaternion.Euler(Vector3.zero);

            CalbezoLabelParent.transform.localPosition = new Vector3(
                CalbezoLabelParent.transform.localPosition.x, -40, CalbezoLabelParent.transform.localPosition.z); 
            ChangeLayersRecursively(CalbezoLabelParent.transform, "2DUILayer");
        }
        else
        {
            labelA.text = sentenceQ;
            labelA.width = (int)QuestionSheet.sheetWidth - 125;
        }

        // labelA is reused: from here on it holds the answer label that Cast clears, not the
        // question label.
        labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
        labelA.text = "";
        labelA.width = (int)QuestionSheet.sheetWidth - 75;
        floorCollider = GameObject.FindWithTag("FloorCollider").GetComponent<MeshCollider>();

        // Sized for real plus fake words; Cast reads it to destroy earlier dice rows, and
        // CheckAllDiceDown replaces it with the tagged dice it finds.
        allDices = new GameObject[words.Length];

        cameraPosition = camera.transform.position;
        cameraRotation = camera.transform.rotation;

        // Sent last, so the receiver on SentenceMaking sees the finished words, labels and
        // collider.
        GameObject.Find("SentenceMaking").SendMessage("PrepareSentenceMK");
    }


    /// <summary>
    /// Replaces the sentence with a fixed three-word one and clears the answer label and progress;
    /// unlike PrepareSentence it adds no fake words and leaves the question label untouched.
    /// </summary>
    void Tutorial()
    {
        //temporary sentence
        sentenceA = "I love you";
        words = sentenceA.Trim().Split(' ');
        wordsOrder = (string[])words.Clone();

        labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
        labelA.text = "";
        labelA.width = (int)QuestionSheet.sheetWidth - 75;
        currentWordIndex = 0;
    }

    /// <summary>
    /// Restores the pose saved in PrepareSentence; before that has run, the saved fields still hold
    /// their default values.
    /// </summary>
    void ResetCameraPosition()
    {
        camera.transform.position = cameraPosition;
        camera.transform.rotation = cameraRotation;
    }

    /// <summary>
    /// Turns off every TapRecognizer on the object named DiceController and one component each of
    /// the four other recognizer types; EnableAllControllers undoes exactly these.
    /// </summary>
    void DisableAllControllers()
    {
        GameObject diceController = GameObject.Find("DiceController");
        foreach (TapRecognizer recognizer in diceController.GetComponents<TapRecognizer>())
        {
            recognizer.enabled = false;
        }
        diceController.GetComponent<LongPressRecognizer>().enabled = false;
        diceController.GetComponent<SwipeRecognizer>().enabled = false;
        diceController.GetComponent<PinchRecognizer>().enabled = false;
        diceController.GetComponent<DragRecognizer>().enabled = false;
    }

    void EnableAllControllers()
    {
        GameObject diceController = GameObject.Find("DiceController");
        foreach (TapRecognizer recognizer in diceController.GetComponents<TapRecognizer>())
        {
            recognizer.enabled = true;
        }
        diceController.GetComponent<LongPressRecognizer>().enabled = true;
        diceController.GetComponent<SwipeRecognizer>().enabled = true;
        diceController.GetComponent<PinchRecognizer>().enabled = true;
        diceController.GetComponent<DragRecognizer>().enabled = true;
    }

    /// <summary>
    /// Called every 0.33 s by the InvokeRepeating in Cast, so the floor collider flickers on and
    /// off until CheckAllDiceDown cancels it.
    /// </summary>
    void EnableDisableCollider()
    {
        floorCollider.enabled = !floorCollider.enabled;
    }

    public static void SettingLabelA()
    {
        UILabel labelA = GameObject.FindGameObjectWithTag("SentenceA").GetComponent<UILabel>();
        string temp = "";
        for (int i = 0; i < currentWordIndex; i++)
        {
            temp += " " + wordsOrder[i];
        }
        labelA.text = temp;
    }

    /// <summary>
    /// Needs PrepareSentence first for labelA, floorCollider and allDices. It resets progress,
    /// shuffles the tokens, removes old dice rows, counts how many rows are needed, then spawns and
    /// launches the dice row by row with a 0.25 s pause between rows.
    /// </summary>
    IEnumerator Cast()
    {
        DiceController.diceTapCount = 0;
        InvokeRepeating("EnableDisableCollider", 0f, 0.33f);
        iTween.ShakePosition(shakeFloor, new Vector3(1f, 0.1f, 1f), 1f);
        labelA.text = "";
        currentWordIndex = 0;
        // Only words is shuffled; wordsOrder keeps the answer order for checking and display.
        ExtensionMethods.ShuffleArray(words);
        foreach (GameObject objDice in allDices)
        {
            // Dice are children of a DiceLine holder, so destroying the parent removes the whole
            // previous row.
            if ((objDice != null) && (objDice.transform.parent != null))
                Destroy(objDice.transform.parent.gameObject);
        }

        // The camera's y is used as the depth into the screen; vLeft starts after the ignored
        // touch area and vRight is at the screen's right edge.
        Vector3 vLeft = (camera.ScreenToWorldPoint(new Vector3(QuestionSheet.ignoredTouchArea.x, 0, camera.transform.position.y)));
        Vector3 vRight = (camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, camera.transform.position.y)));
        startPos = new Vector2(vLeft.x + 0.5f, vLeft.z);

        Vector2 currentPos = startPos + new Vector2(0, -(2 * margin + Dice.diceSize));

        int diceLine = 0;
        float line = 1f;
        // This first pass only counts rows, taking each die's width from its prefab name: dice_07
        // gives 0.7, so each step is 0.4 + 0.7 = 1.1.
        for (int i = 0; i < words.Length; i++)
        {
            int s = int.Parse(words[i].Split('|')[1]);
            float sx = float.Parse(selectDice(s).Split('_')[1]) * 0.1f;

            if ((currentPos.x) + 2 * margin + sx > vRight.x)
            {
                currentPos.x = startPos.x;
                line++;
            }
            currentPos.x += 2 * margin + sx;
        }

        for (int i = 0; i < line; i++)
        {
            // Earlier rows get stronger pushes: with 3 rows the forces are 0.85, 0.6 and 0.35.
            forces[i] = ((line - i) / (line + 1f)) + 0.1f;
        }

        currentPos = startPos + new Vector2(0, -(2 * margin + Dice.diceSize));

        GameObject diceLineHold = new GameObject("DiceLine_" + diceLine);
        for (int i = 0; i < words.Length; i++)
        {
            // dice_16 or dice_05 is Diceprefab
            int diceLength = Int32.Parse(words[i].Split('|')[1]);
            GameObject diceObj = Instantiate(Resources.Load("Prefabs/" + selectDice(diceLength))) as GameObject;

            // A word containing '/' splits into several parts; InitDice receives all of them, and
            // only such words also get OnFakeWords.
            string[] dd = words[i].Split('|')[0].Split('/');
            {
                diceObj.SendMessage("InitDice", dd, SendMessageOptions.DontRequireReceiver);
                if (dd.Length > 1)
                {
                    diceObj.SendMessage("OnFakeWords", SendMessageOptions.DontRequireReceiver);
                }
            }
            float diceSize = (diceObj.GetComponent<Collider>() as BoxCollider).size.x;

            // The break here is checked against the collider width rather than the name-derived
            // width. The finished row is launched with its force divided by
            // GameManager.gameAreaRatio, the coroutine waits 0.25 s, and the current die starts
            // the next row.
            if ((currentPos.x) + 2 * margin + diceSize > vRight.x)
            {
                currentPos.x = startPos.x;
                currentPos.y -= Dice.diceSize;
                diceLineHold.BroadcastMessage("Gogo", forces[diceLine++] / GameManager.gameAreaRatio);

                yield return new WaitForSeconds(0.25f);

                diceLineHold = new GameObject("DiceLine_" + diceLine);
            }
            diceObj.transform.parent = diceLineHold.transform;
            // Advancing half a width before and after placing centres the die in its slot; the
            // total step equals 2 × margin plus its width, as in the first pass.
            currentPos.x += (margin + diceSize * 0.5f);
            diceObj.transform.position = new Vector3(currentPos.x, 0.23f, startPos.y);
            currentPos.x += (margin + diceSize * 0.5f);

            // The last row's holder is moved right by half its leftover space, which also moves
            // its already placed dice; its force is scaled by Screen.height / Screen.width instead
            // of gameAreaRatio.
            if (i == words.Length - 1)
            {
                diceLineHold.transform.position += new Vector3((vRight.x - currentPos.x) * 0.5f, 0, 0);
                diceLineHold.BroadcastMessage("Gogo", forces[diceLine] * Screen.height / Screen.width);
            }
        }

        // Reached only after the last row is launched, since the loop above yields between rows.
        StartCoroutine("CheckAllDiceDown");
        EnableAllControllers();
        GameObject sentenceMaking = GameObject.Find("SentenceMaking");
        if (sentenceMaking != null)
        {
            sentenceMaking.SendMessage("ResetTimeGauage");
        }
    }

    /// <summary>
    /// Maps word length to a prefab name: 1–5 gives dice_05, 6–7 gives dice_07, and so on up to
    /// 12–13 for dice_13, with anything longer getting dice_16. The number in the name also serves
    /// as the width in Cast's first pass.
    /// </summary>
    private string selectDice(int length)
    {
        string selectDice = "";
        if (length <= 5)
        {
            selectDice = "dice_05";
        }
        else if (length <= 7)
        {
            selectDice = "dice_07";
        }
        else if (length <= 9)
        {
            selectDice = "dice_09";
        }
        else if (length <= 11)
        {
            selectDice = "dice_11";
        }
        else if (length <= 13)
        {
            selectDice = "dice_13";
        }
        else
        {
            selectDice = "dice_16";
        }
        return selectDice;
    }

    /// <summary>
    /// Polls every frame until no tagged die is above y 0.25, skipping destroyed ones, then waits
    /// 0.5 s, stops the collider flicker and leaves the floor collider off. With no dice it
    /// finishes after that wait.
    /// </summary>
    IEnumerator CheckAllDiceDown()
    {
        allDices = GameObject.FindGameObjectsWithTag("dice");
        bool allDiceDown = false;
        while (!allDiceDown)
        {
            allDiceDown = true;
            foreach (GameObject dice in allDices)
            {
                if (dice == null)
                    continue;

                if (dice.transform.position.y > 0.25f)
                {
                    allDiceDown = false;
                    // Waits one frame, then restarts the scan from the first die.
                    yield return null;
                    break;
                }
            }
        }  
        yield return new WaitForSeconds(0.5f);
        CancelInvoke("EnableDisableCollider");
        floorCollider.enabled = false;
    }

    /// <summary>
    /// Sets the layer on trans and then, depth first, on every descendant.
    /// </summary>
    private void ChangeLayersRecursively(Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }

    void OnDestroy()
    {
    }
}
