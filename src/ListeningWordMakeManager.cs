/*
 * Turns one English sentence into a wrapped row of NGUI word labels and chooses which words become
 * blanks for a listening exercise. OnSearchLinkingAndSimilarAndEtcWord drives every step: it
 * reloads the word lists, lays out one label per word, and marks SIMILAR and LINKING blanks. It
 * then adds filler blanks when too few were found, tags neighbouring words as LABEL, numbers the
 * blanks and moves the explanation panel and choice buttons. Each label's Id equals its index in
 * _labelArray, and the helpers use that to write a label back into its slot.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class ListeningWordMakeManager : MonoBehaviour
{
    /// <summary>
    /// Maps the first word of each line of the similar-word resource to that line's whole token
    /// array. It is rebuilt for every sentence, and a later line with the same first word replaces
    /// an earlier one.
    /// </summary>
    public Hashtable SimilarWord;

    private GameObject _blankParent;

    private GameObject _bg01;

    private GameObject _listeningFileReaderManager;

    /// <summary>
    /// Holds the label GameObjects for the current sentence in left-to-right order, with each slot
    /// index equal to that label's Id. The previous sentence's labels are destroyed at the start of
    /// the next call.
    /// </summary>
    private ArrayList _labelArray;

    private StreamReader _streamReader;

    private FileInfo _fileInfo;

    private ArrayList _notBlankWord;

    /// <summary>
    /// Holds the words of the sentence. A linked pair is merged into one entry, so this list can
    /// shrink while the layout loop runs.
    /// </summary>
    private ArrayList _beforeWordArray;

    /// <summary>
    /// Holds the shuffled NOTHING and NOTBLANK labels. OnMoreLabelSettingArray refills it before
    /// each search pass.
    /// </summary>
    private ArrayList _moreLabels;

    /// <summary>
    /// Horizontal gap added after each label's width when the layout cursor advances.
    /// </summary>
    private float _wordMargin = 3f;



    /// <summary>
    /// Returns the rebuilt label list. The values must provide "eng_sentence", and the scene must
    /// contain TOP_SPRITE_01 and LISTENING_BLANK_PARENT, which are looked up on every call.
    /// </summary>
    public ArrayList OnSearchLinkingAndSimilarAndEtcWord(Hashtable values)
    {
        // Reloads both word lists first, because the SIMILAR check and IsNotBlankWord below read
        // them.
        this.OnSimilarWordToHashtableAndSettingNotBlankWord();
        _bg01 = GameObject.Find("TOP_SPRITE_01").gameObject;
        _blankParent = GameObject.Find("LISTENING_BLANK_PARENT").gameObject;




        // Labels wrap once the cursor passes the background width minus 150, and each new line
        // sits 50 units lower.
        float wordContainerWidth = (float)((UIWidget)this._bg01.GetComponent<UISprite>()).width - 150f;
        float lineStartY = -50f;              // 라인 간격
        float blankLabelStartX = 0f;
        float blankLabelStartY = 0f;




        // Destroys the labels from the previous sentence before the list is replaced; otherwise
        // they would stay under the blank parent.
        if (this._labelArray != null)
        {

            ArrayList array = this._labelArray;

            foreach ( GameObject object_ in array )
            {
                if (object_ != null)
                {
                    NGUITools.Destroy( object_ );
                }
            }
        }
        
        this._labelArray = new ArrayList();
        string sentence = values.getObject( "eng_sentence", "" ).ToString().Trim();
        // Collapses runs of spaces to one, so Split yields no empty words between them; for
        // example, "I  am" becomes ["I", "am"].
        sentence = System.Text.RegularExpressions.Regex.Replace( sentence.Trim(), "[ ]{2,}", " " );

        this._beforeWordArray = new ArrayList();
        this._beforeWordArray.AddRange( sentence.Split( new char[] { ' '} ) );

        int similarCount = 0;
        int maxSimilarCount = 0;
        int linkingCount = 0;
        int maxLinkingCount = 0;
        int attachesOnCount = 0;
        int blankNumber = 0;
       
 
    
        string[] consonants = {
                      "b", "c", "d", "f", "g", "h", "j", "k", "l",
                      "m", "n", "p", "q", "r", "s", "t", "v", "w", "x", "y", "z"
                           };
        string[] vowel = { "a", "i", "o", "u", "e" };

        // Range(1, 10) on ints yields 1 to 9, so four of nine draws (2, 4, 6, 8) aim for one
        // SIMILAR blank and the rest aim for one LINKING blank. This choice survives only for
        // sentences under six words.
        if (UnityEngine.Random.Range(1, 10) % 2 == 0)
        {
            maxSimilarCount = 1;
        }
        else
        {
            maxLinkingCount = 1;
        }


        // Longer sentences override the targets (similar, linking, attached labels): 30 or more
        // words give 2, 2, 4; 20 to 29 give 2, 2, 3; 15 to 19 give 2, 2, 2; 11 to 14 give 2, 1, 2;
        // 6 to 10 give 1, 1, 1. Below six words, no LABEL neighbours are attached.
        if (30 <= this._beforeWordArray.Count)
        {
            maxSimilarCount = 2;
            maxLinkingCount = 2;
            attachesOnCount = 4;
        }
        else if (20 <= this._beforeWordArray.Count)
        {
            maxSimilarCount = 2;
            maxLinkingCount = 2;
            attachesOnCount = 3;
        }
        else if (15 <= this._beforeWordArray.Count)
        {
            maxSimilarCount = 2;
            maxLinkingCount = 2;
            attachesOnCount = 2;
        }
        else if (11 <= this._beforeWordArray.Count)
        {
            maxSimilarCount = 2;
            maxLinkingCount = 1;
            attachesOnCount = 2;
        }
        else if (6 <= this._beforeWordArray.Count)
        {
            maxSimilarCount = 1;
            maxLinkingCount = 1;
            attachesOnCount = 1;
        }
        
        // The bound is re-read on every pass because linking removes the following word. That word
        // then gets no label of its own, and Id stays equal to the label's index.
        for (int i = 0; i < this._beforeWordArray.Count; i++)
        {
            GameObject cloneObject = (GameObject)UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/ListeningBlankLabel" ) );
            cloneObject.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.NOTHING );
            cloneObject.transform.parent = this._blankParent.transform;
            cloneObject.transform.localScale = Vector3.one;


            // The wrap test uses the cursor before this word is added. A long word that starts
            // just inside the width can therefore run past it; only the next word moves down.
            if (blankLabelStartX < wordContainerWidth)
            {
                cloneObject.transform.localPosition = new Vector3(blankLabelStartX, blankLabelStartY, 0f);
            }
            else
            {
                blankLabelStartX = 0;
                blankLabelStartY += lineStartY;
                cloneObject.transform.localPosition = new Vector3(blankLabelStartX, blankLabelStartY, 0f);
            }


            // Not-blank words must match exactly, including case and punctuation. Similar words
            // are matched case-insensitively, but punctuation still counts.
            if (this.IsNotBlankWord(_beforeWordArray[i].ToString()))
            {

                cloneObject.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.NOTBLANK );
            }
            else
            {
                // A word becomes SIMILAR only while the similar quota is unfilled; otherwise it
                // stays NOTHING and may still be linked below.
                foreach (string btn in this.SimilarWord.Keys)
                {
                    if (btn.ToLower().Equals(this._beforeWordArray[i].ToString().ToLower()) && similarCount < maxSimilarCount)
                    {
                        similarCount++;
                        cloneObject.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.SIMILAR );
                    }
                }
            }
            
            // Linking needs a following word. A NOTBLANK word can still be turned into LINKING
            // here.
            if (cloneObject.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                && linkingCount < maxLinkingCount && i + 1 < this._beforeWordArray.Count)
            {
                bool isLinking = false; 
                for (int j = 0; j < consonants.Length; j++)
                {
                    // Joins a word ending in a lowercase consonant to a following word of two or
                    // more letters that starts with a lowercase vowel; for example, "look" and
                    // "at" become "look at". An uppercase or punctuation ending never matches, and
                    // a one-letter next word such as "a" never links.
                    if (this._beforeWordArray[i].ToString().Substring( this._beforeWordArray[i].ToString().Length - 1 ).Equals( consonants[j] ))
                    {
                        for (int z = 0; z < vowel.Length; z++)
                        {
                            if (this._beforeWordArray[i + 1].ToString().Length > 1 && this._beforeWordArray[i + 1].ToString().Substring( 0, 1 ).Equals( vowel[z] ))
                            {
                                isLinking = true;
                                linkingCount++;
                                this._beforeWordArray[i] = this._beforeWordArray[i].ToString() + " " + this._beforeWordArray[i + 1].ToString();
                                this._beforeWordArray.RemoveAt( i + 1 );
                                cloneObject.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LINKING );
                                break;
                            }
                        }
                    }


                    if (isLinking)
                    {
                        break;
                    }
                }
            }

            // OnUiAndTextSetting receives the possibly merged text, and the cursor moves by its
            // returned width plus the margin.
            blankLabelStartX = blankLabelStartX + this._wordMargin + cloneObject.GetComponent<ListeningBlankLabelManager>().OnUiAndTextSetting( this._beforeWordArray[i].ToString() );


            cloneObject.GetComponent<ListeningBlankLabelManager>().CorrectWord = this._beforeWordArray[i].ToString();
            if (cloneObject.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR
                || cloneObject.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
            {
                // SIMILAR and LINKING labels keep their answer in CorrectWord but show empty text,
                // which is what makes them blanks.
                cloneObject.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = "";
            }
            cloneObject.GetComponent<ListeningBlankLabelManager>().Id = i;
            this._labelArray.Add( cloneObject );


        }
        

        // Measures the shortfall from the targets. For example, targets of 2 similar and 1
        // linking, with 1 of each found, give a matchFailCount of 1 and a sumCount of 2.
        int similarErrorCounter = System.Math.Abs( maxSimilarCount - similarCount );
        int linkingErrorCounter = System.Math.Abs( maxLinkingCount - linkingCount );
        int matchFailCount = similarErrorCounter + linkingErrorCounter;
        int sizeLimitCounter = 0;
        bool searchAgain = true;
        bool lastSearch = false;
        int sumCount = similarCount + linkingCount;
        if (similarErrorCounter != 0 || linkingErrorCounter != 0)
        {
            // Runs the filler pass: up to three rounds over freshly shuffled plain labels.
            // NOTBLANK labels are skipped here.
            while (sizeLimitCounter < 3)
            {
                this.OnMoreLabelSettingArray();
                for (int i = 0; i < this._moreLabels.Count; i++)
                {
                    searchAgain = true;

                    GameObject addLabel = (GameObject)this._moreLabels[i];
                    if (addLabel.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.NOTBLANK)
                    {
                        string addWord = addLabel.GetComponent<ListeningBlankLabelManager>().CorrectWord;
                        // Adds fillers only while the blanks found do not exceed the shortfall.
                        // Example: with targets of 1 similar and 0 linking and none found,
                        // matchFailCount is 1 and sumCount is 0. One word is converted (sum 1),
                        // then a second (sum 2), and the next NOTHING candidate clears lastSearch
                        // and ends the round. In the case above with 2 found and 1 short, the
                        // check fails at once.
                        if (sumCount <= matchFailCount)
                        {
                            lastSearch = true;
                            if (addWord.Length > 1)
                            {
                                // Rejects candidates with a capital in either of their first two
                                // letters, any digit, or fewer than three characters. lastSearch
                                // stays set for rejected candidates.
                                if (char.IsUpper(addWord, 0) || char.IsUpper(addWord, 1))
                                {
                                    searchAgain = false;
                                }
                            }

                            for (int j = 0; j < addWord.Length; j++)
                            {
                                if (char.IsDigit(addWord, j))
                                {
                                    searchAgain = false;
                                }
                            }

                            if (addWord.Length < 3)
                            {
                                searchAgain = false;
                            }

                            if (searchAgain)
                            {
                                sumCount++;
                                addLabel.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LINKING );
                                addLabel.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = "";


                                // Writes the converted label into the _labelArray slot that has
                                // the same Id.
                                for (int k = 0; k < this._labelArray.Count; k++)
                                {
                                    GameObject object2 = this._labelArray[k] as GameObject;
                                    if (addLabel.GetComponent<ListeningBlankLabelManager>().Id == object2.GetComponent<ListeningBlankLabelManager>().Id)
                                    {
                                        this._labelArray[k] = addLabel;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            lastSearch = false;
                            break;
                        }
                    }
                }
                sizeLimitCounter++;
            }
        }


        // lastSearch keeps the outcome of the last NOTHING candidate examined, so it is set only
        // if filler rounds ran and the final one never reached the stop condition. In that case,
        // NOTHING or NOTBLANK words longer than two characters are converted until sumCount
        // reaches matchFailCount, without the capital and digit filters.
        if (lastSearch)
        {

            this.OnMoreLabelSettingArray();
            for (int i = 0; i < this._moreLabels.Count; i++)
            {
                GameObject addLabel = (GameObject)this._moreLabels[i];
                if (addLabel.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTHING
                    || addLabel.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTBLANK)
                {
                    if (sumCount >= matchFailCount)
                    {
                        break;
                    }

                    for (int j = 0; j < this._labelArray.Count; j++)
                    {
                        GameObject object2 = (GameObject)this._labelArray[j];
                        if (addLabel.GetComponent<ListeningBlankLabelManager>().Id == object2.GetComponent<ListeningBlankLabelManager>().Id 
                            && addLabel.GetComponent<ListeningBlankLabelManager>().CorrectWord.Length > 2)
                        {
                            addLabel.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LINKING );
                            addLabel.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = "";
                            sumCount++;
                            this._labelArray[j] = addLabel;
                            break;
                        }
                    }
                }
            }
        }

      

        this.OnMoreLabelSettingArray();
        int attaches = 0;
        // Marks up to attachesOnCount plain neighbours of blanks as LABEL, scanning left to right.
        // A neighbour that is already SIMILAR, LINKING or LABEL is never changed.
        for (int i = 0; i < this._labelArray.Count; i++)
        {
            if (attaches >= attachesOnCount)
            {
                break;
            }
            GameObject label = this._labelArray[i] as GameObject;
            if (label.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR
                || label.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
            {

                // Four of nine draws try the previous word first and then the next; the other
                // draws try the next word first. The first label can only attach the word after
                // it, and the last label attaches none because that branch needs i + 1 in range.
                if (UnityEngine.Random.Range(1, 10) % 2 == 0)
                {
                    if (i == 0)
                    {

                        GameObject labelUp = (GameObject)this._labelArray[i + 1];
                        if (labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {

                            labelUp.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelUp );

                            attaches++;
                        }
                    }
                    else if (i + 1 < this._labelArray.Count)
                    {
                        GameObject labelDown = (GameObject)this._labelArray[i - 1];
                        GameObject labelUp = (GameObject)this._labelArray[i + 1];
                        if (labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            labelDown.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelDown );
                            attaches++;
                        }
                        else if (labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            labelUp.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelUp );
                            attaches++;
                        }
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        GameObject labelUp = (GameObject)this._labelArray[i + 1];
                        if (labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            labelUp.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelUp );
                            attaches++;
                        }
                    }
                    else if (i + 1 < this._labelArray.Count)
                    {
                        GameObject labelDown = (GameObject)this._labelArray[i - 1];
                        GameObject labelUp = (GameObject)this._labelArray[i + 1];
                        if (labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelUp.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            labelUp.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelUp );
                            attaches++;
                        }
                        else if (labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.SIMILAR
                            && labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LINKING
                            && labelDown.GetComponent<ListeningBlankLabelManager>().BlankType != ListeningBlankType.LABEL)
                        {
                            labelDown.GetComponent<ListeningBlankLabelManager>().OnWordState( ListeningBlankType.LABEL );
                            this.OnFindIdAndSaveArray( labelDown );
                            attaches++;
                        }
                    }
                }
            }
        }
        
        // Numbers the blanks 1, 2, 3 in sentence order. Only SIMILAR and LINKING labels are
        // counted, after all conversions are done.
        for (int i = 0; i < this._labelArray.Count; i++)
        {
            GameObject label = (GameObject)this._labelArray[i];
            if (label.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR
                || label.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
            {
                blankNumber++;
                label.GetComponent<ListeningBlankLabelManager>().OnBlankNumberSetting( blankNumber );
            }
        }
        

        // 지문 설명 백판
        Vector3 pos = this.gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition;
        // Places the explanation panel 70 units below the last line of labels, offset by the blank
        // parent's own y position.
        this.gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition = new Vector3( pos.x, blankLabelStartY + this._blankParent.transform.localPosition.y - 70f, pos.z );


        


        pos = this.gameObject.GetComponent<ListeningManager>().CalbezoExplain.transform.parent.transform.localPosition;
        this._bg01.transform.localScale = new Vector3( this._bg01.transform.localScale.x, this._bg01.transform.localScale.y, this._bg01.transform.localScale.z );
        


        GameObject choicButtonParent = this.gameObject.GetComponent<ListeningManager>().ChoiceButtonParent;
        // Moves the choice buttons to the bottom edge of the background sprite: its y minus its
        // height.
        choicButtonParent.transform.localPosition = new Vector3( choicButtonParent.transform.localPosition.x
            , this._bg01.transform.localPosition.y + -((UIWidget)this._bg01.GetComponent<UISprite>()).height, choicButtonParent.transform.localPosition.z );
        



        return this._labelArray;
    }

    /// <summary>
    /// Stores the label in the first _labelArray slot whose label has the same Id. If no slot
    /// matches, nothing changes.
    /// </summary>
    private void OnFindIdAndSaveArray(GameObject label)
    {
        int id = label.GetComponent<ListeningBlankLabelManager>().Id;
        
        for (int i = 0; i < this._labelArray.Count; i++)
        {
            GameObject object2 = (GameObject)this._labelArray[i];
            if (id == object2.GetComponent<ListeningBlankLabelManager>().Id)
            {
                this._labelArray[i] = label;
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds _moreLabels from the labels that are still NOTHING or NOTBLANK, then shuffles them.
    /// </summary>
    private void OnMoreLabelSettingArray()
    {
        this._moreLabels = new ArrayList();
        for (int i = 0; i < this._labelArray.Count; i++)
        {
            GameObject object2 = (GameObject)this._labelArray[i];
            if (object2.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTHING
                || object2.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.NOTBLANK)
            {
                this._moreLabels.Add(object2);
            }
        }
       
        System.Random random = new System.Random();
        for (int j = 0; j < this._moreLabels.Count; j++)
        {
            object temp = this._moreLabels[j];
            // This is a Fisher–Yates step: the index is drawn from j to Count - 1, so each
            // position swaps only with itself or a later one, which gives a uniform shuffle.
            int randomIndex = random.Next(this._moreLabels.Count - j) + j;
            this._moreLabels[j] = this._moreLabels[randomIndex];
            this._moreLabels[randomIndex] = temp;
        }
    }


    
    /// <summary>
    /// Loads the two text assets. Each line of the similar-word asset is trimmed and split on
    /// single spaces; each line of the not-blank asset is trimmed and kept whole.
    /// </summary>
    private void OnSimilarWordToHashtableAndSettingNotBlankWord()
    {
        this.SimilarWord = new Hashtable();
        this._streamReader = null;
        this._fileInfo = null;
        string str;
        StringReader reader = new StringReader( (Resources.Load( "EngliderListeningSimilarWord", typeof( TextAsset ) ) as TextAsset).text );
        while ((str = reader.ReadLine()) != null)
        {
            str = str.Trim();
        
            string[] array = str.Split(new char[] { ' ' });
            if (array != null)
            {
                this.SimilarWord[array[0]] = array;
            }
        }

        StringReader reader2 = new StringReader( (Resources.Load( "EngliderListeningNotBlankWord", typeof( TextAsset ) ) as TextAsset).text );
        this._notBlankWord = new ArrayList();
        while ((str = reader2.ReadLine()) != null)
        {
            str = str.Trim();
            this._notBlankWord.Add( str );
        }
    }

    /// <summary>
    /// Scans the not-blank list in order with a case-sensitive comparison. It returns false when no
    /// entry matches exactly.
    /// </summary>
    private bool IsNotBlankWord(string word)
    {

        foreach (string btn in this._notBlankWord)
        {
            if (word.Equals( btn ))
            {
                return true;
            }
        }
        return false;
    }


}
