/*
 * Controls the language-selection popup. Awake fades in a gray backdrop and places the guide label
 * from the screen height. Finish maps each checked toggle under GridRoot to the entry at the same
 * index in Nations.ArrNationLanguageList and applies that language. If a language was chosen, an
 * alert's OK starts the version check and removes the popup; if not, a guide finger points at the
 * list. FadeOut tweens the backdrop away and destroys this object when the tween ends.
 */
using System.Collections;
using UnityEngine;

public class NationController : MonoBehaviour
{
	public Camera CameraOrthroSize;
	public GameObject grayLayer;
	public float showAlertWindowTime = 0.1f;
	public float fadeInOutTime = 0.15f;
	public float sizeRatio = 2.0f;
	/// <summary>
	/// When true, the backdrop's collider is sized to cover it; when false, the collider is
	/// disabled.
	/// </summary>
	public bool grayLayerEvent = true;
	public bool showGrayLayer = true;
	public GameObject GuideLabel;
	public GameObject finishBtn;
	public UIInput msgInput;
	UITexture texture;
	string inputMsg;
	float fullWidthHalf;
	float fullHeightHalf;
	public static ArrayList nationList;
	public static UIToggle[] chk;
	GameObject guideFinger;
	GameObject nationPopup;

	public string _use_type { get; set; }

	void Awake()
	{
		SetRePosition();
	}

	UIToggle[] GetUICheckbox()
	{
		GameObject NationList = GameObject.Find("GridRoot");
		// Toggle order must match the order of Nations.ArrNationLanguageList, because Finish
		// treats the toggle index as the list index.
		return NationList.GetComponentsInChildren<UIToggle>();
	}

	void Finish()
	{
		int len = -1;
		chk = GetUICheckbox();
		int chkTotal = chk.Length;
		string selectedLang;

		// If several toggles are checked, each applies its language in turn, so the last one wins
		// and len holds its index.
		for (int i = 0; i < chk.Length; i++)
		{
			if (chk[i].isChecked)
			{
				// 언어설정 내장 언어 명 저장
				selectedLang = ((string[])Nations.ArrNationLanguageList()[i]) [1];
				len = i;
				OptionsController options = new OptionsController();
				options.SetProgramLanguage(selectedLang);
			}
		}

		// 선택 여부 체크
		if (len >= 0) {
			nationPopup = GameObject.FindGameObjectWithTag ("nationPopup");
			showPopup ("NATION_FINISH");
		} else {
			// SendMessage calls CreateGuideFinger on this same object.
			SendMessage ("CreateGuideFinger");
		}
	}

	void CreateGuideFinger()
	{
		// At most one guide finger exists; repeated calls with nothing selected reuse it.
		if (guideFinger == null) {
			guideFinger = Instantiate (Resources.Load ("Prefabs/GuideFinger") as GameObject)as GameObject;
			guideFinger.transform.parent = GameObject.Find ("NationList").transform;
			guideFinger.SendMessage ("SetFingerPosition", "language");
		}
	}

	void DestroyGuideFigner()
	{
		if (guideFinger != null) {
			Destroy (guideFinger);
		}
	}

	void SetRePosition()
	{
		FadeIn ();
		// Half the screen height scaled by the camera's orthographic size: 720 pixels at size 1
		// gives 360, so the label sits at y = 197.
		fullHeightHalf = Screen.height * CameraOrthroSize.orthographicSize / 2;

		GameObject popupBG = GameObject.Find ("PopupBG");
		popupBG.transform.localPosition = new Vector3 (1f, 35f, 0f);

		GuideLabel.transform.localPosition = new Vector3 (1f, fullHeightHalf - 163f, -2f);
	}

	// IndicatorStart
	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	//IndicatorStop
	void DismissIndicator(){
		LoadingManager.IndicatorStop();
	}

	// 경고창 팝업 표시
	void showPopup(string msgCode)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name"     , "Prefabs/AlertWindowController",
			"Event_OK_Target" , gameObject,
			"Event_OK_Message", "NationSettingOK",
			"Set_Label"   , msgCode));
	}

	// 국가 설정 OK
	void NationSettingOK()
	{
		if (GameObject.FindGameObjectWithTag ("TodoCheck") != null) {
			GameObject.FindGameObjectWithTag ("TodoCheck").SendMessage ("OnVersionCheckStart");
		}
		// 국가 설정 팝업 삭제
		if (nationPopup != null) {
			Destroy (nationPopup);
		}
	}

	// Show Alert
	void showWithMessageAlert(string msg, string event_ok)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target" , gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label"   , msg));
	}

	// Fade In
	void showAlert()
	{
		FadeIn();
	}

	void FadeIn()
	{
		// 레이어 감지 설정
		BoxCollider boxcollider = grayLayer.GetComponent<Collider>() as BoxCollider;

		if(grayLayerEvent)
		{
			boxcollider.size = grayLayer.transform.localScale;
		}
		else
		{
			boxcollider.enabled = false;
		}

		// 레이어 설정
		texture = grayLayer.GetComponent<UITexture>();

		if(!showGrayLayer)
		{
			texture.enabled = false;
		}
		else
		{
			// Target Size 설정
			grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1);

			Color color = texture.color;
			color.a = 0.8f;
			// Tweens the backdrop from its current color to 80% alpha over fadeInOutTime seconds.
			TweenColor.Begin(grayLayer, fadeInOutTime, color);
		}
	}

	//// Fade Out
	void FadeOut()
	{
		// 레이어 효과
		if(showGrayLayer)
		{
			Color color = texture.color;
			color.a = 0;
			UITweener TweenAlpha = TweenColor.Begin(grayLayer, fadeInOutTime, color);

			TweenAlpha.eventReceiver = gameObject;
			// The tween calls DestroyRoot by name when it finishes, so the object stays alive
			// until the fade-out completes.
			TweenAlpha.callWhenFinished = "DestroyRoot";
		}
		else
		{
			DestroyRoot();
		}
	}

	void DestroyRoot()
	{
		Destroy(gameObject);
	}
}
