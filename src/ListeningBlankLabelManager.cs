/*
 * Lays out and animates one answer blank of a listening exercise built from NGUI widgets.
 * OnUiAndTextSetting sizes the background and dotted underline to the label's text width and
 * returns the background width. OnWordState switches which child objects are visible for a given
 * ListeningBlankType. OnOXAnimation flashes a fading correct or wrong mark. OnBlankAnimation and
 * OnStopBlankAnimation start and stop a looping pulse, sharing the _isAnimationState flag.
 */
using System.Collections;
using UnityEngine;

public class ListeningBlankLabelManager : MonoBehaviour
{
	public GameObject Bg;
	public GameObject Label;
	public GameObject LabelNumber;
	public GameObject Dot;
	public GameObject OX;
	public GameObject Keyboard;
	
	public ListeningBlankType BlankType;
	
	public string CorrectWord;
	public int WordCnt;
	public int Id;
	
	/// <summary>
	/// Hides the mark and keyboard, then lays the widgets out around the label's width. With a
	/// label 100 wide, the background becomes 100 + 6 * 2 = 112. LabelNumber then sits at x 56, and
	/// the mark sits at the background's x + 56.
	/// </summary>
	public float OnUiAndTextSetting(string text)
	{
		this.OX.SetActive(false);
		this.Keyboard.SetActive(false);
		
        this.Label.GetComponent<UILabel>().text = text;
        this.Label.transform.localPosition = new Vector3(this._margin, -8f, -5f);
       
		// The underline starts where the label starts and takes the label's width, so it spans
		// exactly the text.
		this.Dot.transform.localPosition = new Vector3(this.Label.transform.localPosition.x, -30f, -1f);
        this.Dot.transform.localScale = new Vector3(this.Dot.transform.localScale.x, this.Dot.transform.localScale.y, this.Dot.transform.localScale.z);

		this.Dot.GetComponent<UISprite>().width = this.Label.GetComponent<UILabel>().width;
        this.Bg.transform.localPosition = new Vector3(this.Bg.transform.localPosition.x, this.Bg.transform.localPosition.y, -1f);
        this.Bg.transform.localScale = new Vector3(this.Bg.transform.localScale.x, this.Bg.transform.localScale.y, this.Bg.transform.localScale.z);
        this.Bg.GetComponent<UISprite>().width = (int)(this.Label.GetComponent<UILabel>().width + this._margin * 2f);

        this.LabelNumber.transform.localPosition = new Vector3(this.Bg.GetComponent<UISprite>().width / 2f, this.Label.transform.localPosition.y, -5f);

		this.OX.transform.localPosition = new Vector3(this.Bg.transform.localPosition.x + this.Bg.GetComponent<UISprite>().width / 2f, this.OX.transform.localPosition.y, this.OX.transform.localPosition.z);
        // The keyboard follows the mark horizontally and sits 20 units above it.
        this.Keyboard.transform.localPosition = new Vector3(this.OX.transform.localPosition.x, this.OX.transform.localPosition.y + 20f, this.Keyboard.transform.localPosition.z);

        this.Bg.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		
        // The returned value is the padded background width, not the bare label width.
        return (float)this.Bg.GetComponent<UISprite>().width;
    }

	/// <summary>
	/// Shows the number over the background and hides the underline; the label's own visibility is
	/// left unchanged.
	/// </summary>
	public void OnBlankNumberSetting(int number)
	{
		this.LabelNumber.SetActive(true);
		this.Bg.SetActive(true);
		this.Dot.SetActive(false);
		
		this.LabelNumber.GetComponent<UILabel>().text = number.ToString();
	}
	
	public void OnWordState(ListeningBlankType type)
	{		
		// Stored so the current mode can be read back after the visibility switch.
		this.BlankType = type;
		
		// NOTHING and any unlisted type hide everything except the OX mark and the keyboard, which
		// are left as they are. Only LABEL also hides the keyboard.
		if(type == ListeningBlankType.NOTHING)
		{
			Bg.SetActive(false);
			Label.SetActive(false);
			LabelNumber.SetActive(false);
			Dot.SetActive(false);
		}
		
		else if(type == ListeningBlankType.LABEL)
		{
			Bg.SetActive(false);
			Label.SetActive(true);
			LabelNumber.SetActive(false);
			Dot.SetActive(false);
			Keyboard.SetActive(false);
		}
		
		else if(type == ListeningBlankType.DOTLINE)
		{
			Bg.SetActive(false);
			Label.SetActive(false);
			LabelNumber.SetActive(false);
			Dot.SetActive(true);
		}
		
		else if(type == ListeningBlankType.LINKING)
		{
			Bg.SetActive(true);
			Label.SetActive(true);
			LabelNumber.SetActive(false);
			Dot.SetActive(false);
		}
		
		else if(type == ListeningBlankType.SIMILAR)
		{
			Bg.SetActive(true);
			Label.SetActive(true);
			LabelNumber.SetActive(false);
			Dot.SetActive(false);
		}
		else
		{
			Bg.SetActive(false);
			Label.SetActive(false);
			LabelNumber.SetActive(false);
			Dot.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each call starts a separate coroutine, so two quick calls run two fade sequences on the same
	/// mark.
	/// </summary>
	public void OnOXAnimation(bool isO)
	{
		StartCoroutine(OnAnimation(isO));
	}
	
	IEnumerator OnAnimation(bool isO)
	{
		OX.SetActive(true);
		
		// A correct answer also switches the blank to LABEL, which shows the text and hides the
		// background, number, underline and keyboard.
		if(isO == true)
		{
			OnWordState(ListeningBlankType.LABEL);
			OX.GetComponent<UISprite>().spriteName = "ico_so";
		}
		else
		{
			OX.GetComponent<UISprite>().spriteName = "ico_sx";
		}
		
		// Fades the mark from alpha 1 to 0 over 0.5 s. The wait below is 1.0 s, so the tween has
		// finished before the mark is forced transparent and hidden.
		TweenAlpha.Begin(OX, _animationDuration, 1, 0);
		
		yield return new WaitForSeconds(_animationDuration + 0.5f);
		
		OX.GetComponent<UISprite>().alpha = 0;
		
		OX.SetActive(false);
	}
	
	/// <summary>
	/// Padding in UI units added on each side of the label when sizing the background.
	/// </summary>
	float _margin = 6f;
	float _animationDuration = 0.5f;
	
	/// <summary>
	/// Loop condition for OnBlankAnimationStart; cleared by OnStopBlankAnimation.
	/// </summary>
	bool _isAnimationState;
	public void OnBlankAnimation()
	{
		_isAnimationState = true;

		// Started by name so that StopCoroutine with the same string can end it.
		StartCoroutine("OnBlankAnimationStart");
	}
	
	IEnumerator OnBlankAnimationStart()
	{
		// Each pass lasts 2 s. The background is punched by 0.2 in x and y for 0.9 s while tinting
		// to white, then punched again while tinting to red.
		while(_isAnimationState)
		{
			iTween.PunchScale(Bg, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.9f));
		
			TweenColor.Begin( Bg, 1 , new Vector4(1,1,1,1 ));
			
			yield return new WaitForSeconds(1f);
			
			iTween.PunchScale(Bg, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.9f));
		
			TweenColor.Begin( Bg, 1 , new Vector4(1,0,0,1 ));
			
			yield return new WaitForSeconds(1f);
		}
		
		yield return null;
	}
	
	public void OnStopBlankAnimation()
	{
		// Clearing the flag ends the loop at its next check, and StopCoroutine ends it at the
		// current wait; the color tween already running is a separate component and still
		// completes.
		_isAnimationState = false;
		StopCoroutine("OnBlankAnimationStart");
	}
}
