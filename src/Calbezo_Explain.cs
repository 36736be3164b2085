/*
 * Lays out a text as a grid of word items under ItemParent, left to right with line wrapping.
 * setLabel takes marked-up text: '{' and '}' split it into segments, a segment containing '|'
 * becomes one item whose text after '|' is shown as an explanation, and any other segment becomes
 * one item per character. setSpeakingResultLabel takes space-separated word_score tokens and gives
 * each word its score. Each item, once given its text, writes its printed size into the static
 * WordItemVector. The layout loop reads that value straight after the synchronous SendMessage to
 * decide wrapping and how far to advance x.
 */
using UnityEngine;

public class Calbezo_Explain : MonoBehaviour {
	
	private string strWord;  
	private string[] arrWord;
	/// <summary>
	/// Prefab loaded once in Awake and cloned for every word item.
	/// </summary>
	private GameObject WordItem;
	private GameObject item;
	
	public Transform ItemParent;
	public Transform ItemParentScale;

	/// <summary>
	/// Printed size of the item labelled most recently; Calbezo_Explain_Word writes it, and the
	/// loops here read it right after each SendMessage.
	/// </summary>
	public static Vector3 WordItemVector;
	
	public UILabel strLabel;
	
	/// <summary>
	/// Number of wraps to a new line in the last layout.
	/// </summary>
	public int LineChangeCount = 0;
	/// <summary>
	/// Characters laid out by CreateWord, or words laid out by CreateSpeakingResultWord.
	/// </summary>
	public int CalbezoWordLength = 0;
	public float CalbezoTotalWordLength = 0;

    void Awake() {
        WordItem = Resources.Load("Prefabs/CalbezoWord") as GameObject;

        if (strLabel != null)
        {
			strLabel.enabled = false;
		}
    }

    private void setLabel(string str)
    {
        LineChangeCount = 0;
        CalbezoWordLength = 0;
		CalbezoTotalWordLength = 0;

		// Clears the previous layout so items don't pile up across calls.
		foreach (Calbezo_Explain_Word go in ItemParent.GetComponentsInChildren<Calbezo_Explain_Word>()) 
		{ 
			GameObject.Destroy(go.gameObject); 
		}
		
        strWord = str;
		// Appending '{' after each space makes every space a segment break while the space stays
		// in the preceding segment: "a b" becomes "a {b" and splits into "a " and "b". "a " has no
		// '|', so the space gets an item of its own.
		strWord = strWord.Replace(" "," {");
		
		if (strLabel != null)
		{
			strLabel.enabled = false;
			// Starts the items at the hidden label's x, so the layout sits where the label would
			// have been.
			ItemParent.localPosition = new Vector3(strLabel.transform.localPosition.x,ItemParent.localPosition.y,ItemParent.localPosition.z);
		}
		
		CreateWord();
    }
	
	private void CreateWord() 
	{	
		// Example: "ab|x}cd" splits into "ab|x" and "cd". That gives one item "ab" with
		// explanation "x", then items "c" and "d", and CalbezoWordLength ends at 4.
		arrWord = strWord.Split('{', '}');
		
		string[] arrItem;
		float x = 0.0f;
		float y = 0.0f;
	
		for (int i = 0; i < arrWord.Length; i++)
		{
			if (((string)(object)arrWord[i]).IndexOf("|") > -1)
			{ 
				arrItem = ((string)(object)arrWord[i]).Split('|');
				if(((string)(object)arrItem[0]).Trim() != "")
	        	{
					item = Instantiate(WordItem) as GameObject;
		            CalbezoWordLength += ((string)(object)arrItem[0]).Length;
					// SendMessage runs setLabelData at once, which sets WordItemVector to this
					// item's size; the wrap test below depends on that order.
					item.SendMessage("setLabelData", (string)(object)arrItem[0]);
		            // Removing the clone's own UIPanel lets the parent's panel draw it.
		            NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
					// Wraps when this item would end past ItemParentScale's x scale, which serves
					// as the line width; the new line sits the item height plus 20 lower.
					if (x + WordItemVector.x > ItemParentScale.localScale.x)
					{
						x = 0.0f;
						y = y - WordItemVector.y - 20.0f;
						LineChangeCount += 1;
					}
					item.transform.parent = ItemParent;
					item.transform.localScale = WordItem.transform.localScale;
					item.transform.localPosition = new Vector3(x, y, 0.0f);

                    if (arrItem.Length > 1)
                    {
                        if (((string)(object)arrItem[1]).Trim() != "")
                        {
                            // Must follow setLabelData, because the explanation's position and
                            // width come from label1's size.
                            item.SendMessage("setLabelDataExplain", (string)(object)arrItem[1]);
                        }
                    }
                    item.transform.localPosition = new Vector3(x, y, 0.0f);
                    item.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    x += WordItemVector.x;
                    OnTotalTextSize(item);
                }
			}
			else 
			{
				CalbezoWordLength += ((string)(object)arrWord[i]).Length;
				for (int j = 0; j < ((string)(object)arrWord[i]).Length; j++)
				{
					item = Instantiate(WordItem) as GameObject;
					item.SendMessage("setLabelData", ((string)(object)arrWord[i].Substring(j, 1)));
					NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
					// Unlike the '|' branch, this tests only the start x, so a character that
					// starts inside the limit is placed even if it extends past it.
					if (x > ItemParentScale.localScale.x)
					{
						x = 0.0f;
						y = y - WordItemVector.y - 20.0f;
						LineChangeCount += 1;
					}
					item.transform.parent = ItemParent;
					item.transform.localScale = WordItem.transform.localScale;
					item.transform.localPosition = new Vector3(x, y, 0.0f);
					item.transform.localRotation = Quaternion.Euler(Vector3.zero);
					x += WordItemVector.x;
					
					OnTotalTextSize(item);
				}
			}
		}
	}

    /// <summary>
    /// Adds the printed width of this item's Label_1 to CalbezoTotalWordLength.
    /// </summary>
    private void OnTotalTextSize(GameObject item)
    {
        UILabel Label1 = item.transform.Find("Label_1").GetComponent<UILabel>();
        Label1.UpdateNGUIText();
        Vector3 sizeTemp = NGUIText.CalculatePrintedSize(Label1.text);
        CalbezoTotalWordLength += sizeTemp.x;
    }


    /// <summary>
    /// CalbezoTotalWordLength is not reset here, unlike in setLabel.
    /// </summary>
    private void setSpeakingResultLabel(string str)
    {
        LineChangeCount = 0;
        CalbezoWordLength = 0;

        foreach (Calbezo_Explain_Word go in ItemParent.GetComponentsInChildren<Calbezo_Explain_Word>())
        {
            GameObject.Destroy(go.gameObject);
        }

        strWord = str;

        if (strLabel != null)
        {
            strLabel.enabled = false;
            ItemParent.localPosition = new Vector3(strLabel.transform.localPosition.x, ItemParent.localPosition.y, ItemParent.localPosition.z);
        }

        CreateSpeakingResultWord();
    }

    private void CreateSpeakingResultWord() 
	{	
		// Tokens have the form word_score; consecutive spaces give empty tokens, which the Trim
		// test skips.
		arrWord = strWord.Split(' ');
		
		string[] arrItem;
		float x = 0.0f;
		float y = 0.0f;
	
		for (int i = 0; i < arrWord.Length; i++)
		{
            arrItem = ((string)(object)arrWord[i]).Split('_');
            if (((string)(object)arrItem[0]).Trim() != "")
            {
                item = Instantiate(WordItem) as GameObject;
                // Counts words here, not characters.
                CalbezoWordLength += 1;
                item.SendMessage("setSpeakingLabelData", (string)(object)arrItem[0]);
                NGUITools.Destroy(item.transform.GetComponent<UIPanel>());
                // Wraps with 20 units of extra margin, and each word advances by its width plus 60
                // to leave room for the score placed after it: a word 100 wide moves x by 160.
                if (x + WordItemVector.x + 20 > ItemParentScale.localScale.x)
                {
                    x = 0.0f;
                    y = y - WordItemVector.y - 20.0f;
                    LineChangeCount += 1;
                }
                item.transform.parent = ItemParent;
                item.transform.localScale = WordItem.transform.localScale;
                item.transform.localPosition = new Vector3(x, y, 0.0f);

                if (arrItem.Length > 1)
                {
                    if (((string)(object)arrItem[1]).Trim() != "")
                    {
                        // The score must be an integer string, because the receiver parses it with
                        // int.Parse.
                        item.SendMessage("setSpeakingResultScore", (string)(object)arrItem[1]);
                    }
                }
                item.transform.localPosition = new Vector3(x, y, 0.0f);
                x += WordItemVector.x + 60;
            }
		}
		
	}
}
