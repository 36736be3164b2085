/*
 * Word item behind Calbezo_Explain's layout, driven through SendMessage. setLabelData or
 * setSpeakingLabelData fills the main text and publishes its printed size to
 * Calbezo_Explain.WordItemVector. setLabelDataExplain and setSpeakingResultScore then add the
 * explanation or the score, using sizes set by the first call.
 */
using UnityEngine;

public class Calbezo_Explain_Word : MonoBehaviour {

    public UILabel label1;
    public UILabel label2;

    public UIFont VocaBattleFont120_B;
    public UIFont VocaBattleFont27_B;
    public UIFont SpeedVocaFont;
    public UIFont SpeedVocaFont_yomi;

    /// <summary>
    /// Printed size of label1 from setLabelData; setLabelDataExplain places label2 at half of it.
    /// </summary>
    private Vector3 _textSize;

    public GameObject Result_Score;
    public UISprite Result_Icon;
    public UILabel Result_Score_Text;
    public UILabel Result_Word_Text;

    private void setLabelData(string str)
    {
        Result_Score.SetActive(false);
        Result_Word_Text.enabled = false;

        label1.text = str;
		label1.UpdateNGUIText();
        _textSize = NGUIText.CalculatePrintedSize(label1.text);
	
		Calbezo_Explain.WordItemVector = _textSize;

        if (Application.loadedLevelName == Scene.SC_VC_BAT.Attribute())
        {
			label1.color = new Vector4(0f,0f,0f,1f);
			label2.color = new Vector4(0f,0f,0f,1f);
			label1.bitmapFont = VocaBattleFont120_B;
			label2.bitmapFont = VocaBattleFont27_B;
			label1.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        }
        else if (Application.loadedLevelName == Scene.SC_SVO.Attribute())
        {
            // After the swap to the SVO font, the size is measured again so WordItemVector matches
            // the font actually used.
            label1.bitmapFont = SpeedVocaFont;
            label2.bitmapFont = SpeedVocaFont_yomi;
             label1.gameObject.transform.localScale = new Vector3(1f,1f,1f);
             label1.UpdateNGUIText();
            _textSize = NGUIText.CalculatePrintedSize(label1.text);
            Calbezo_Explain.WordItemVector = _textSize;
        }
    }

    private void setLabelDataExplain(string str)
    {
        label1.UpdateNGUIText();
        Vector3 Label1Size = NGUIText.CalculatePrintedSize(label1.text);

        label2.enabled = true;
        label2.text = str;

        // label2's x is half of label1's printed width, e.g. 60 for a word 120 wide.
        label2.gameObject.transform.localPosition = new Vector3((_textSize.x/2), label2.gameObject.transform.localPosition.y, label2.gameObject.transform.localPosition.z);


        // The printed width is rounded to whole units.
        label2.width = Mathf.RoundToInt(Label1Size.x);

        if (Application.loadedLevelName == Scene.SC_VC_BAT.Attribute())
        { 
           	label2.transform.localScale = new Vector3(1f,1f,1f);
       	}
    }

    private void setSpeakingLabelData(string str)
    {
        // Speaking mode shows the word in Result_Word_Text and hides label1.
        label1.enabled = false;

        Result_Word_Text.text = str;
        Result_Word_Text.UpdateNGUIText();
        _textSize = NGUIText.CalculatePrintedSize(Result_Word_Text.text);

        Calbezo_Explain.WordItemVector = _textSize;

    }

    private void setSpeakingResultScore(string str)
    {
        Result_Score_Text.text = str;
        Result_Word_Text.UpdateNGUIText();
        Vector3 sizeTemp = NGUIText.CalculatePrintedSize(Result_Word_Text.text);

        // The score sits 20 units right of the word's printed end: a word 80 wide puts it at x
        // 100.
        Result_Score.transform.localPosition = new Vector3(sizeTemp.x + 20.0f, Result_Score.transform.localPosition.y, Result_Score.transform.localPosition.z);

        CommonFunction cm = new CommonFunction();
        // int.Parse throws if str is not an integer.
        cm.ScoreFontColor(Result_Word_Text, int.Parse(str));
        Result_Icon.spriteName = cm.ScoreIcon(int.Parse(str));

    }
}
