/*
 * Reports a finished dictation game to the server and shows the result. StepClear totals the combo
 * counts and the three step times from Dict_sound_progress on the tagged gauge object, then starts
 * initGameData. initGameData posts them as request tp4022 with retry while a loading indicator is
 * shown. On result_code 0000 it clears the stored step times, keeps result_yn and
 * mission_clear_list in static fields, and either opens the try-again popup or spawns the
 * StepClear prefab with the score data. FeverStart tracks ComboManager's fever count. OnDestroy
 * unsubscribes and clears the times again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.timecontents.tp.manager.data;

public class Dict_Step_Celar_Handler : MonoBehaviour
{
    public GameObject StepScorePrefab;
    public GameObject TopParents;
    public GameObject TimeGauage_TryAgain;

    /// <summary>
    /// Static fields outlive this object. arrMissionList is set to null at the start of each
    /// request and stays null unless the result code is 0000.
    /// </summary>
    public static string strTryAgainResult;
    public static Hashtable arrMissionList;

    /// <summary>
    /// Last count received from ComboManager.FeverStart; the request sends this value plus one.
    /// </summary>
    private int _feverCount;

    private int _totalComboCount;
    private int _s1s2s3TotalTime;
    private int _s1s2s3RemainTime;

    private GameObject _dictation_soundTimeGauage;

    void Awake()
    {
        // Later code reads Dict_sound_progress from this object without null checks, so an object
        // with this tag must exist in the scene.
        _dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
    }

    // Use this for initialization
    void Start()
    {
        // The static event is subscribed here and removed in OnDestroy, so it does not keep
        // calling into a destroyed handler.
        ComboManager.FeverStart += FeverStart;
        _feverCount = 0;
    }

    void StepClear()
    {
        // A spell count of zero skips the Se03 term and avoids a division by zero. Otherwise the
        // Se03 combo is divided per spell using integer division: Se02 5, Se03 7 and spell count 2
        // give 5 + 3 = 8.
        if (PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT") == 0)
        {
            _totalComboCount = Dict_Seq02_Button.iSe02ComboCount;
        }
        else
        {
            _totalComboCount = Dict_Seq02_Button.iSe02ComboCount + (Dict_Seq03_Button.iSe03ComboCount / PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT"));
        }

        // The float times are summed first and then truncated: 10.6 + 20.7 + 30.9 = 62.2 gives 62.
        _s1s2s3TotalTime = (int) (_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes +
                                  _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes +
                                  _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes);
        _s1s2s3RemainTime = (int) (_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime +
                                   _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime +
                                   _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime);

        StartCoroutine("initGameData");
    }

    IEnumerator initGameData()
    {
        arrMissionList = null;
        StartCoroutine("StartIndicator");
        Hashtable data = new Hashtable();
        data.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
        data.Add("chapter_code", ValueManager.getInstance.hashValue["chapter_code"].ToString()); 
        data.Add("chap_sent_cd", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE").ToString());
        // A time-over retry reports zero remaining time and zero life instead of the measured
        // values.
        if("Y".Equals(PlayerPrefs.GetString("DICT_TIMEOVER_TRYAGAIN")))
        {
            data.Add("remain_time", "0");
            data.Add("remain_life", "0");
        }
        else
        {
            data.Add("remain_time", _s1s2s3RemainTime.ToString());
            data.Add("remain_life", PlayerPrefs.GetInt("DICT_LIFE_COUNT").ToString());
        }
        data.Add("tot_time", _s1s2s3TotalTime.ToString());
        // Building the request stops the run timer and sends whatever Stop returns.
        data.Add("run_time", Dict_sound_progress.RunTimer.Stop());
        data.Add("hint_view", ItemManager.iUseItemAmount.ToString());
        data.Add("click_count", PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT").ToString());
        data.Add("combo", _totalComboCount);
        // With no fever event yet, this sends 1.
        data.Add("fever", (_feverCount + 1).ToString());

        data.Add("s3click_count", PlayerPrefs.GetInt("DICT_SE03_CLICK_COUNT").ToString());
        data.Add("s3spell_count", PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT").ToString());
        // Any mode other than BASIC, including an unset one, is sent as expert.
        if("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
        {
            data.Add("expert_yn", "N");
        }
        else
        {
            data.Add("expert_yn", "Y");
        }

        if(Dict_sound_progress.MissionYN.Equals("Y"))
        {
            data.Add("mission_seq", ValueManager.getInstance.hashValue["mission_seq"].ToString());
        }
        
        WWW www = WWWFactory.create("tp4022", data);
        // After isResult finishes, the response is read from retry.WWW, not from the www created
        // above.
        WWWRetry retry = new WWWRetry(www, "tp4022", data);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        // The indicator is stopped before throwing. The exception ends this coroutine, so nothing
        // below runs.
        if (!string.IsNullOrEmpty(www.error))
        {
           // 오류작업
           StartCoroutine("StopIndicator");
           throw new Exception(www.error);
        }

        Hashtable responseData = JSonUtils.JSONStringToHashtable(www.text);
        StartCoroutine("StopIndicator");

        // For any other result code, the coroutine ends here with the indicator already off and no
        // popup shown.
        if (responseData["result_code"].ToString().Equals("0000"))
        {
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes = 0;
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes = 0;
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = 0;
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = 0;
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = 0;
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = 0;
            strTryAgainResult = responseData["result_yn"].ToString();
            arrMissionList = responseData["mission_clear_list"] as Hashtable;


            //0페이지에서 실패했을 때 다시하기 화면 팝업
            if ("Y".Equals (PlayerPrefs.GetString ("DICT_TIMEOVER_TRYAGAIN"))) {
               // Resetting the flag makes later requests send measured values again. The popup
               // shows the deducted points as "-" followed by remove_point.
               PlayerPrefs.SetString ("DICT_TIMEOVER_TRYAGAIN", "N");
               GameObject Obj = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager> ().TryAgain;
               Obj.SetActive (true);
               Obj.GetComponent<Study_TryAgain_Manager> ().label.text = "-" + responseData ["remove_point"].ToString ();
            } else if (responseData ["result_yn"].ToString ().Equals ("Y")) {
                Hashtable ht = new Hashtable ();
                // The inspector value is replaced by the Resources prefab Prefabs/StepClear on
                // every success.
                StepScorePrefab = Resources.Load("Prefabs/StepClear") as GameObject;
                GameObject Obj = Instantiate(StepScorePrefab);
                // The parent is set first, so the position and scale that follow are relative to
                // TopParents.
                Obj.transform.parent = TopParents.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);
                Obj.transform.localScale = new Vector3(1, 1, 1);

                ht["add_point"] = responseData["add_point"].ToString();
                ht["plus_point"] = responseData["plus_point"].ToString();
                ht["score"] = responseData["score"].ToString();
                ht["high_score"] = responseData["high_score"].ToString();
                ht["starcount"] = responseData["starcount"].ToString();
                ht["MissionYN"] = Dict_sound_progress.MissionYN;

                if(responseData["mission_info"] != null)
                {
                    ht["mission_info"] = responseData["mission_info"] as Hashtable;
                }

                // The score data goes into a static field before SettingData is sent to the new
                // prefab.
                GameScore_Multiscreen.ht_Score_Setting = ht;
                Obj.SendMessage("SettingData");
            }
            else {
               // A failure shows the same popup as a time-over but leaves the time-over flag
               // untouched.
               GameObject Obj = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager> ().TryAgain;
               Obj.SetActive (true);
               Obj.GetComponent<Study_TryAgain_Manager> ().label.text = "-" + responseData ["remove_point"].ToString ();
            }
        }
    }

    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    private void FeverStart(object sender, EventArgs e)
    {
        // The sender must be a boxed int; any other sender type throws InvalidCastException.
        _feverCount = (int) sender;
    }

    void OnDestroy()
    {
        ComboManager.FeverStart -= FeverStart;
        // Clearing the shared times here keeps values from this game out of the next StepClear
        // totals.
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes = 0;
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes = 0;
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = 0;
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = 0;
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = 0;
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = 0;
    }
}
