/*
 * Plays a listening clip while draining this object's UISprite fill over ListenTime seconds, then
 * moves a tutorial forward using a step string stored in PlayerPrefs under DICT_TUTO_NEXT_KEY.
 * Start sends tutorial flags through a retried web request. PlayMp3 starts the gauge coroutine,
 * which lowers the BGM, pulses BG, restores the volume, and then acts on the stored step. nowTime
 * is shared state that is reset after each run.
 */
using UnityEngine;
using System.Collections;

public class DictTuto_Mp3Play : MonoBehaviour
{

	private AudioSource audiosource;

	private float ListenTime = 3.0f;
	private float nowTime = 0f,
				fill  = 0f;
	public GameObject BG;
    public GameObject MainMent;
    public GameObject MainMentLabel;
    public GameObject NoncharMent;
    public GameObject NoncharMentLabel;
    public Camera cameraOthSize;

    // SE
    public GameObject Se02;
    public GameObject Se03;

	// Use this for initialization
	void Start ()
	{
		System.Collections.Hashtable ht_input = new System.Collections.Hashtable ();
		ht_input.Add ("tutorial_di_basic_yn", "Y");
		ht_input.Add ("tutorial_di_expert_yn", "Y");
		this.StartCoroutine (SavePlayingLog (ht_input));
	}

	IEnumerator SavePlayingLog (System.Collections.Hashtable ht_input)
	{
		WWW webWWW = WWWFactory.create ("tp1053", ht_input);
		var retry = new WWWRetry (webWWW, "tp1053", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		webWWW = retry.WWW;
		if (!string.IsNullOrEmpty (webWWW.error)) {
			throw new System.Exception (webWWW.error);
		}
	}

	void PlayMp3()
	{
		StartCoroutine(ListingGauage());
	}
	IEnumerator ListingGauage()
	{
		// Tween BGM Volume Down
		AudioSource audiosourceBGM = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if( audiosourceBGM != null )
		{
			SoundManager.TweenVolumeTo(audiosourceBGM, 0, 0.5f);
		}

		SoundManager.PlaySound(Sound.TUT_LS_DICT);
        int iItweenRunningTime = 0;

		// nowTime is a field, so a second run only starts from zero because it is reset after the
		// loop.
		while(nowTime < ListenTime)
		{
			// Fill runs from 1 down to 0; at nowTime 1.5 of 3 it is 0.5. It is computed before the
			// increment, so the last frame stays slightly above 0.
			fill = Mathf.Lerp(1, 0, nowTime / ListenTime);
			nowTime += Time.deltaTime;

            // Fires when nowTime passes 0, 0.5, 1.0 and so on, giving about one punch every half
            // second.
            if ((iItweenRunningTime * 0.5f) <= nowTime) {
                iItweenRunningTime ++;
                iTween.PunchScale(BG, iTween.Hash("x", 0.06, "y", 0.06, "time", 0.5f));
            }

			this.gameObject.transform.GetComponent<UISprite>().fillAmount = fill;
			yield return null;
		}

		// Tween BGM Volumn up
		if(audiosourceBGM != null )
		{
			SoundManager.TweenVolumeTo(audiosourceBGM, 0.3f, 0.5f);
		}

		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 0;
		// Stops this component's other coroutines, such as a pending SavePlayingLog.
		this.StopAllCoroutines();
		nowTime = 0;

		// Refills the gauge for the next play.
		this.gameObject.transform.GetComponent<UISprite>().fillAmount = 1f;

		// A step key that matches no branch leaves the tutorial unchanged.
		if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "MP3_PLAY_01_ON")
		{
			MainMent.SetActive(true);
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_4";
			localize.value = Localization.Get(localize.key, true);
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_IN");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE01_END_AND_MP3_PLAY")
		{
			Se02.SetActive(true);
			// Hides the parent, and with it this gauge.
			this.transform.parent.gameObject.SetActive(false);

			NoncharMent.SetActive(true);
			UILocalize localize = NoncharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_8";
			localize.value = Localization.Get(localize.key, true);

			var list = new System.Collections.ArrayList();
			list.Add("I am a student.");
			list.Add("you are teacher girl boy where");

			Se02.SendMessage("InitData", list);

			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_START");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY") == "SE02_END_AND_MP3_PLAY")
		{
			Se03.SetActive(true);
			Se03.SendMessage("InitData");
			this.transform.parent.gameObject.SetActive(false);

			NoncharMent.SetActive(true);
			UILocalize localize = NoncharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_12";
			localize.value = Localization.Get(localize.key, true);
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_START");
		}
	}
}
