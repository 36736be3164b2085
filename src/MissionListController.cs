/*
 * Drives the mission list screen. Start makes sure background music is running, fixes the mission
 * date (today if none is stored), shows it, and requests the list with code tp1210. RequestData is
 * a shared coroutine: it wraps each call in a loading indicator and, on result_code "0000",
 * SendMessages the named callback with the parsed Hashtable. Otherwise a network popup offers a
 * way back to the main scene. When a chapter is chosen, StartSeletedChapter stores it in
 * _selectedChapterData, which MoveScene, OKPressedWifi and DownLoadFileList all read, so it must
 * run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using com.timecontents.tp.client;

using UnityEngine;

public class MissionListController : MonoBehaviour
{
    public GameObject missionCountContainer;
    public GameObject missionListContainer;
    /// <summary>
    /// Shows the formatted date and also anchors where the count info box is placed.
    /// </summary>
    public UILabel missionDate;

	private string _missionDate;

    private IDictionary _selectedChapterData;
    
    private string _downloadError;
    private IList _tipList;
    /// <summary>
    /// Index of the tip currently shown; starts at 0.
    /// </summary>
    private int _tipIndex;

	void Start()
    {
        ValueManager.getInstance.hashValues["sentence_code"] = "";

        // Scans the looping sources: isPlay turns false if any looping source is stopped, and
        // isLoopExist records whether any looping source exists at all.
        AudioSource[] audioList = SoundManager.Instance.GetComponents<AudioSource>();
        bool isPlay = true;
        bool isLoopExist = false;

        foreach (AudioSource item in audioList)
        {
            if (item.loop == true)
            {
                isLoopExist = true;
                
                if (!item.isPlaying)
                {
                    isPlay = false;
                }
            }
        }

        // A stopped loop resumes the stored BGM by name, or starts a random one if no name is
        // stored. With no loop at all, a random BGM starts. If loops exist and all are playing,
        // nothing changes.
        if (!isPlay)
        {
            string StoredSoundName = PlayerPrefs.GetString("StoredSoundName");

            if (!string.IsNullOrEmpty(StoredSoundName))
            {
                // The null check skips playback when the lookup does not give an AudioSource.
                AudioSource obj = SoundManager.StoredAudioSource[StoredSoundName] as AudioSource;
                
				if (obj != null)
                {
                    obj.Play();
                }
            }
            else
            {
                SoundManager.PlaySoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
            }
        }
        else if (!isLoopExist)
        {
			SoundManager.PlaySoundRandomly (true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
		}

		_missionDate = ValueManager.getInstance.OnMissionDate;
		
		// The date is written as yyyyMMdd with the invariant culture, so SetMissionDate's
		// ParseExact can read it back.
		if (string.IsNullOrEmpty(_missionDate))
		{
			_missionDate = DateTime.Now.ToString ("yyyyMMdd", CultureInfo.InvariantCulture);
			ValueManager.getInstance.OnMissionDate = _missionDate;
		}
		
		// Must follow the assignment of _missionDate, which it parses.
		SetMissionDate();

        Hashtable requestData;
        requestData = new Hashtable();
        requestData.Add ("mission_date", _missionDate);
        // The tp1210 result arrives in SetLoadedDataForView.
        StartCoroutine(RequestData("tp1210", requestData, "SetLoadedDataForView"));
    }
    
    private void SetMissionDate()
    {
        // ParseExact throws if a stored OnMissionDate is not in yyyyMMdd form.
        DateTime thisDay = DateTime.ParseExact(_missionDate, "yyyyMMdd", CultureInfo.InvariantCulture);
        string localizeLang = Localization.language;
        string lang = "en";
        
        ArrayList nationLang = Nations.ArrNationLanguageList();
        // Matches Localization.language against column 1, ignoring case, and takes the language
        // code from column 3. There is no break, so the last match wins; with no match the code
        // stays "en".
        for (int i = 0; i < nationLang.Count; i++)
        {
            string[] langInfo = (string[])nationLang[i];
            if (localizeLang.ToString().ToUpper() == langInfo[1].ToString().ToUpper())
            {
                lang = langInfo[3].ToString();
            }
        }
        
        // "ddd" gives the abbreviated weekday in the chosen culture. Only ko and ja get their own
        // culture; every other language uses en-US.
        if ("ko".Equals(lang))
        {
        	missionDate.text = thisDay.ToString ("MM.dd(ddd)", CultureInfo.GetCultureInfo ("ko-KR"));
        }
        else if ("ja".Equals(lang))
        {
        	missionDate.text = thisDay.ToString ("MM.dd(ddd)", CultureInfo.GetCultureInfo ("ja-JP"));
        }
        else
        {
        	missionDate.text = thisDay.ToString ("MM.dd(ddd)", CultureInfo.GetCultureInfo ("en-US"));
        }
    }
    
    private IEnumerator RequestData(string code, Hashtable requestData, string callback)
    {
		// The indicator is started by name, matching the StopIndicator calls.
		StartCoroutine ("StartIndicator");

		WWW www = WWWFactory.create(code, requestData);
		WWWRetry retry 	= new WWWRetry(www, code, requestData);
		// Waits for the retry wrapper to finish. After retries retry.WWW may hold a different
		// request, so www is re-read from it.
		yield return StartCoroutine (WWWFactory.isResult(retry));
		www	= retry.WWW;

        // The error path stops the indicator itself, because the throw ends the coroutine before
        // the final StopIndicator.
        if (!string.IsNullOrEmpty(www.error))
        {
			StartCoroutine("StopIndicator");

            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
        }

        Hashtable result = JSonUtils.JSONStringToHashtable(www.text);

		// On success the callback is sent by name to this GameObject, so it must be a method on
		// one of its components that takes the Hashtable.
		if (result.get("result_code", "") == "0000")
		{
			SendMessage (callback, result);
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}

		StartCoroutine ("StopIndicator");
	}

    /// <summary>
    /// OK handler for the network failure popup: returns to the main scene.
    /// </summary>
    private void NetworkOKPressed()
    {
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
    }

	private void SetLoadedDataForView(Hashtable data)
	{
		// The whole tp1210 result is passed to the list container's Create.
		missionListContainer.SendMessage ("Create", data);
		
		// chap_count_info defaults to an empty table. Add throws if the server data already holds
		// a missionCount key.
		Hashtable chapterInfo = data.get<Hashtable> ("chap_count_info", new Hashtable ());
		chapterInfo.Add("missionCount", 0);
		
		// missionCount becomes the number of mission_list entries and stays 0 if the list is
		// absent.
		if (data.get<IList> ("mission_list", null) != null)
		{
			chapterInfo["missionCount"] = data.get<IList> ("mission_list", null).Count;
		}

		// Positioning comes first, so the count box sits to the right of the date label before it
		// is filled.
		missionCountContainer.SendMessage ("SetPosition", missionDate);
		missionCountContainer.SendMessage ("SetMissionCountInfo", chapterInfo);
	}

	private void StartSeletedChapter(IDictionary data)
	{
        _selectedChapterData = data;
		// These codes go to ValueManager so later scenes can read them. goods_name goes to
		// hashValue rather than hashValues, as study_kind does in MoveScene.
		ValueManager.getInstance.hashValues ["goods_code"] = data.get ("goods_code", "0");
		ValueManager.getInstance.hashValues ["chapter_code"] = data.get ("chapter_code", "0");
		ValueManager.getInstance.hashValues ["mission_seq"] = data.get ("mission_seq", "0");
        ValueManager.getInstance.hashValue ["goods_name"] = data.get ("goods_name", "");
        
        // If the product with this code and version is already installed, the download is skipped
        // and the scene changes at once.
        if (ContentsHelper.ExistsProduct (data.get ("goods_code", "0"), data.get ("goods_version", "1")))
		{
			MoveScene ();
			return;
		}

        CheckConnectedNetworkType();
	}
	
	private void MoveScene()
	{
		// Sets study_kind from the service type; an unknown type leaves the earlier value in
		// place.
		string serviceType = _selectedChapterData.get ("chap_serv_type", "WR");
		
		if (serviceType == "WR")
		{
            ValueManager.getInstance.hashValue["study_kind"] = "gram";
		}
		else if (serviceType == "SP")
		{
            ValueManager.getInstance.hashValue["study_kind"] = "speak";
        }
		else if (serviceType == "VO")
		{
            ValueManager.getInstance.hashValue["study_kind"] = "voca";
        }
		else if (serviceType == "LI")
		{
            ValueManager.getInstance.hashValue["study_kind"] = "lc";
        }
        else if (serviceType == "DI")
		{
            ValueManager.getInstance.hashValue["study_kind"] = "dic";
        }
        else if (serviceType == "SVO")
        {
            ValueManager.getInstance.hashValue["study_kind"] = "svoca";
        }

        // Background music is stopped before leaving the scene.
        if (SoundManager.Instance != null && SoundManager.Instance.GetComponent<AudioSource>() != null)
        {
        	CommonFunction.BGMPlayStop();
        }
        
        int current	= int.Parse(_selectedChapterData.get("complete_sent_count", "0"));
		int total = int.Parse(_selectedChapterData.get("sent_count", "0"));

		// An unfinished chapter opens the study scene; a finished one opens the chapter list. If
		// current is greater than total, no scene loads.
		if ((SceneManager.getInstance() != null) && (current < total))
		{
            BattleSocketManager.ChangeChannelState(SessionStateType.COMMON);
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute(), true);
		} 
		else if ((SceneManager.getInstance() != null) && (current == total))
		{
			SceneManager.getInstance ().LoadScene(Scene.SC_MissionChapterList.Attribute (), true);
		}
	}
    
    /// <summary>
    /// Asks for confirmation on carrier data, or whenever NetworkCheck is unavailable; on any other
    /// network it proceeds straight to the download.
    /// </summary>
    private void CheckConnectedNetworkType()
    {
        string label = "LIB_POPUP_MSG_NETWORK";
        
        if (NetworkCheck.getInstance != null)
        {
            // Compares the enum's name text with the string returned by getNetwork().
            if (UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork.ToString().Equals(NetworkCheck.getInstance.getNetwork()))
            {
                PopupManager.SelectWindow(
                    PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                    "Event_OK_Target",   gameObject,
                    "Event_OK_Message",  "OKPressedWifi",
                    "Event_Cancel_Target",   gameObject,
                    "Event_Cancel_Message",  "CancelPressed",
                    "Set_Label", label));
            }
            else
            {
            	OKPressedWifi();
            }
        }
        else
        {
            PopupManager.SelectWindow(
                PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                "Event_OK_Target",  gameObject,
                "Event_OK_Message", "OKPressedWifi",
                "Event_Cancel_Target",  gameObject,
                "Event_Cancel_Message", "CancelPressed",
                "Set_Label", label));
        }
    }

    /// <summary>
    /// Empty, so cancelling the popup leaves the user on this screen.
    /// </summary>
    private void CancelPressed()
    {
    }

    private void OKPressedWifi()
    {
        BattleSocketManager.ChangeChannelState(SessionStateType.COMMON);
        
        // Removing before adding keeps repeated OK presses from registering the handlers twice.
        ContentsHelper.OnDownloadFinished -= this.OnDownloadFinished;
		ContentsHelper.OnError -= this.OnError;
        ContentsHelper.OnDownloadFinished += this.OnDownloadFinished;
		ContentsHelper.OnError += this.OnError;
		
        Hashtable requestData;
		requestData = new Hashtable();
		requestData.Add("goods_code", _selectedChapterData.get("goods_code", "0"));
		// The tp3061 result arrives in SetLoadDataForDownloadView.
		StartCoroutine(RequestData("tp3061", requestData, "SetLoadDataForDownloadView"));
    }

    private void SetLoadDataForDownloadView(Hashtable data)
    {
        // SetTipMessage expects tip_list to be present and non-empty.
        _tipList = data.get<IList>("tip_list", null);
        DownLoadFileList(data.get("file_url", ""));
        // Runs after the progress window is opened in DownLoadFileList; SetTipMessage finds its
        // tip objects by name.
        SetTipMessage();
    }

	private void DownLoadFileList(string fileUrl)
    {
		// A single product entry is built, with id, version and the URL from tp3061.
		Hashtable hash = new Hashtable();
        hash["product_id"] = _selectedChapterData.get ("goods_code", "0");
        hash["product_version"] = _selectedChapterData.get ("goods_version", "1");
        hash["product_url"] = fileUrl;
        
		List <Hashtable> products = new List<Hashtable>();
		products.Add(hash);
        
        LoadingManager.ProgressbarWindow(LoadingManager.Hash(
            "Controller_Name",              "Prefabs/TP300_ProgressbarController",
            "Event_FullGage_Target",        gameObject,
            "Event_FullGage_Message",       "ProgressbarFullGage",
            "Set_Label",                    _selectedChapterData.get("goods_name", "")));
        
		ContentsHelper.DownloadProducts(products);
	}
    
    private void SetTipMessage()
    {
        // Makes up to 20 tries to pick an index different from the current one; Random.Range's
        // upper bound is exclusive. With one tip every roll is 0, so the loop runs out and tip 0
        // stays.
        for (int i = 0; i < 20; i++)            
        {
            int randIndex = UnityEngine.Random.Range(0, _tipList.Count);
            
            if (_tipIndex != randIndex)
            {
                _tipIndex = randIndex;
                break;
            }
        }

        ExtensionFunction.VisibleOnButtonSprite(GameObject.Find("Btn_tip_next").GetComponent<UIButton>());
        GameObject.Find("txt_tip_contents").GetComponent<UILabel>().text = ((Hashtable)_tipList[_tipIndex]).get("message", "");
	}


    /// <summary>
    /// Error events are received but cause no action here.
    /// </summary>
    private void OnError(object sender, ContentsHelperEventArgs e)
	{
	}
	
	private void OnDownloadFinished(object sender, ContentsHelperEventArgs e)
	{
		// Both static events are removed once the download ends, so a later download does not call
		// this object again.
		ContentsHelper.OnDownloadFinished -= this.OnDownloadFinished;
		ContentsHelper.OnError -= this.OnError;

        MoveScene();
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// The static events hold references to this object, so they are removed when it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		ContentsHelper.OnDownloadFinished -= this.OnDownloadFinished;
		ContentsHelper.OnError -= this.OnError;
	}
}
