/*
 * Shows a word count as up to three digit sprites and keeps that count. OnInit stores the value
 * and draws it, OnWordCountDegree lowers it by one and redraws, and GetRemainWordCount returns the
 * stored value.
 */
using UnityEngine;

public class SpeedVocaWordCountGroupManager : MonoBehaviour
{
    public GameObject Num1;
    public GameObject Num2;
    public GameObject Num3;

    /// <summary>
    /// Each digit sprite name is this prefix followed by one digit character.
    /// </summary>
    private string _spriteName = "icon_educombo_num";

    private int _totalCount;
	
	// Use this for initialization
	void Awake ()
    {
        Num1.SetActive(true);
        // Shows zero until OnInit is called.
        Num1.GetComponent<UISprite>().spriteName = _spriteName + "0";
        Num2.SetActive(false);
        Num3.SetActive(false);
    }

    public int GetRemainWordCount()
    {
        return _totalCount;
    }

    public void OnInit(int totalWordCount)
    {
        // The value is stored even when it is not drawn: negative counts and counts of four or
        // more digits keep the previous display.
        _totalCount = totalWordCount;

        if (totalWordCount >= 0)
        {
            string wordCountStr = totalWordCount.ToString();
            if (wordCountStr.Length == 1)
            {
                Num1.SetActive(true);
                Num2.SetActive(false);
                Num3.SetActive(false);
                Num1.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[0].ToString();
                Num1.GetComponent<UISprite>().MakePixelPerfect();
            }
            else if (wordCountStr.Length == 2)
            {
                // Example: 42 shows the prefix-4 and prefix-2 sprites with Num3 hidden.
                Num1.SetActive(true);
                Num2.SetActive(true);
                Num3.SetActive(false);
                Num1.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[0].ToString();
                Num2.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[1].ToString();
                Num1.GetComponent<UISprite>().MakePixelPerfect();
                Num2.GetComponent<UISprite>().MakePixelPerfect();
            }
            else if(wordCountStr.Length == 3)
            {
                Num1.SetActive(true);
                Num2.SetActive(true);
                Num3.SetActive(true);
                Num1.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[0].ToString();
                Num2.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[1].ToString();
                Num3.GetComponent<UISprite>().spriteName = _spriteName + wordCountStr[2].ToString();
                Num1.GetComponent<UISprite>().MakePixelPerfect();
                Num2.GetComponent<UISprite>().MakePixelPerfect();
                Num3.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }

    public void OnWordCountDegree()
    {
        // Going from 10 to 9 switches from two sprites to one; from 0 it stores -1 and the display
        // stays at 0.
        OnInit(_totalCount - 1);
    }
}
