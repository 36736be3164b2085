/*
 * Shows the result screen for a finished step. SetScore sets the mission flag and runs
 * SettingData, which reads the static ht_Score_Setting table, draws the score numbers and
 * high-score label, lays out buttons and the pass/fail icon for mission or normal mode, then
 * starts StarScore. StarScore spawns the star rows, flags a new high score, waits two seconds,
 * destroys the screen and either opens the mission chapter clear screen or raises StepScoreEnd.
 * The button handlers match the messages sent by GameScore_Button_event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//수행결과 화면.
public class GameScore_Multiscreen : MonoBehaviour
{     
    public GameObject ParentPanel;
    public GameObject NowScorePrefabs;
    public GameObject pointPrefabs;
    public GameObject levelPointPrefabs;
    public GameObject LabelHightScore;
    public GameObject Stars;
    public GameObject highScoreSprite;
    public GameObject LvPointSprite;
    public GameObject PointSprite;
    /// <summary>
    /// Every star spawned by StarScore goes here so the next SettingData can destroy them through
    /// DeleteList.
    /// </summary>
    ArrayList arrItem = null;
    int iTotalStarCount = 0;
    /// <summary>
    /// Shared by all instances and must be filled before SettingData runs. Keys read: score,
    /// add_point, plus_point, high_score, MissionYN, starcount and mission_info, a nested Hashtable
    /// with basic_starcount, pass_yn and chap_pass_yn; score and high_score must parse as integers
    /// for StarScore.
    /// </summary>
    public static Hashtable ht_Score_Setting;

    private bool _isMission = false;

    public GameObject btnOK;
    public GameObject btnList; 
    public GameObject btnMission;

    public GameObject YourMarkObj;
    public GameObject YourMarkObjParent;
    int iTotalStarCountMission = 0;

    public UISprite IconFailPass;
    public GameObject Buttons;
    public GameObject btn_mission_retry;


    // Mission Retry
    public static event EventHandler StepScoreEnd;
    /// <summary>
    /// Both events are static, so a handler stays subscribed across result screens until removed;
    /// they are raised with null event args.
    /// </summary>
    public static event EventHandler StepScoreReplay;


    // Use this for initialization
    void Start() {
        // The high-score badge stays hidden until StarScore shows it; an object tagged
        // Study_TimeGauageAndPause must exist for the pause message below.
        highScoreSprite.SetActive(false);
        highScoreSprite.transform.localPosition = new Vector3(1.7f, 2.0f, -5.0f);// 위치값 설정.(mutltiscreen)

        // timer pause
        GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause").SendMessage("PauseTimeGauage");
    }

	private void SettingData() {
        SoundManager.StopNoLoopingSound();
        StopAllCoroutines();

        Stars = Resources.Load("Prefabs/GameScoreStar_Sentence_Dict") as GameObject;
            // Each NumberToString call draws a table value with the number sprites and returns a
            // float that the positioning lines below use as an offset.
            float high_score = NowScorePrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["score"].ToString(), "");	
			float score = pointPrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["add_point"].ToString(), ""); 
		  	float plusPoint = levelPointPrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["plus_point"].ToString(), "");
			LabelHightScore.GetComponent<UILabel>().text =  ht_Score_Setting["high_score"].ToString() ;
 
        //숫자 위치.
        NowScorePrefabs.transform.localPosition = new Vector3(high_score /2, 215f, -2f);
		// For example, with PointSprite at x 100 and a returned score of 40, the point number sits
		// at 100 + 40 + 70 = 210.
		pointPrefabs.transform.localPosition = new Vector3(PointSprite.transform.localPosition.x + score + 70.0f, -94.0f, -2.0f);
        levelPointPrefabs.transform.localPosition = new Vector3(LvPointSprite.transform.localPosition.x + score + 70.0f, -94.0f, -2.0f);
        
        // MissionYN of Y turns mission mode on, and a missing key counts as N; this check can only
        // switch the flag from false to true.
        if(_isMission.Equals(false) && ExtensionMethods.getObject(ht_Score_Setting, "MissionYN", "N").ToString().Equals("Y")) {
            _isMission = true;
        }
        
        DeleteList();
		
        arrItem = new ArrayList();
        iTotalStarCount = 0;
        iTotalStarCountMission = 0;

        if (_isMission.Equals(true)) { 
            YourMarkObj.SetActive(true);
            levelPointPrefabs.SetActive(false);
            pointPrefabs.SetActive(false);

            // In mission mode the top row shows the mission's basic_starcount and the second row
            // the player's own starcount.
            iTotalStarCount = Convert.ToInt32(ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "basic_starcount", "0").ToString());
            iTotalStarCountMission = Convert.ToInt32(ExtensionMethods.getObject(ht_Score_Setting, "starcount", "0").ToString());

            IconFailPass.enabled = true;

            // A passed mission swaps fail for pass in the icon name, hides retry, moves Buttons to
            // x 70 and centres OK; a failed one shows retry, moves Buttons to x 0 and OK to x 130.
            if (ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "pass_yn", "N").ToString().Equals("Y")) {
                IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail", "pass");
                    // mission이 성공한 경우에는 retry버튼을 보이지 않게 함.
                    btn_mission_retry.SetActive(false);
                    Buttons.transform.localPosition = new Vector3(70, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                // ok버튼을 중앙 정렬
                btnOK.transform.localPosition = new Vector3(0, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);


            } else {
                // retry버튼을 항상 보이게 함.
                btn_mission_retry.SetActive(true);
                Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                btnOK.transform.localPosition = new Vector3(130, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);

                IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass", "fail");
            }

            // A cleared chapter overrides both layouts above, leaving only the mission button
            // visible.
            if (ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "chap_pass_yn", "N").ToString().Equals("Y")) {
                // 미션 챕터 클리어시 MissionButtonEvent로 보내서 바로 미션 챕터클리어가 출력되도록
                btnOK.SetActive(false);
                btnList.SetActive(false);
                btn_mission_retry.SetActive(false);
                btnMission.SetActive(true);
                Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
            }
        } else {
            YourMarkObj.SetActive(false);
            levelPointPrefabs.SetActive(true);
            pointPrefabs.SetActive(true);

            iTotalStarCount = Convert.ToInt32(ExtensionMethods.getObject(ht_Score_Setting, "starcount", "0").ToString());//본인 별
            IconFailPass.enabled = false;
            Buttons.transform.localPosition = new Vector3(70, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
            btnOK.transform.localPosition = new Vector3(0, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);
        }
        // Both rows restart at x -180 so a repeated run lays stars out from the same place.
        fXposition = -180;
        fXpositionMission = -180;

        StopAllCoroutines();
        // 미션/파이널의 총 클리어 별 갯수, 모드 구분 
        StartCoroutine("StarScore", iTotalStarCount);
    }

    private void SetScore(bool isMission) {
        _isMission = isMission;
        SettingData();
    }
    private float fXposition = -180;

    void DeleteList() {
        if (arrItem != null) {
            foreach (GameObject target in arrItem) {
                NGUITools.Destroy(target);
            }
        }
    }

    IEnumerator HighScoreEvent() { 
        float ftime = 0.0f;
        while (ftime < 1.0f) {
            ftime += Time.deltaTime;
            yield return null;
        } 
		highScoreSprite.SetActive(false);
    }

    /// <summary>
    /// Stars appear 0.2 seconds apart, each scaling down from double size over one second and
    /// stepping 72 units right; with iCount 3 they land at x -180, -108 and -36.
    /// </summary>
    IEnumerator StarScore(int iCount) {
        for (int i = 0; i < iCount; i++) {
            SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);

            GameObject addStars = Instantiate(Stars) as GameObject;
            addStars.transform.parent = ParentPanel.transform;
            addStars.transform.localScale = new Vector3(1f, 1f, 1f);
            addStars.transform.localPosition = new Vector3(fXposition, 22, 0.0f);
            
            addStars.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
            addStars.GetComponent<UISprite>().depth = 17; 			
			addStars.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;  

			fXposition += 72.0f;
			
			iTween.ScaleFrom(addStars, new Vector3(2f, 2f, 2f), 1f);
            arrItem.Add(addStars);
            yield return new WaitForSeconds(0.2f);
        }
        // The mission row is parented under YourMarkObjParent and keeps its own x counter, so it
        // starts at -180 as well.
        if (_isMission.Equals(true)) {
            for (int i = 0; i < iTotalStarCountMission; i++) {
                SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);

                GameObject addStars = Instantiate(Stars) as GameObject;
                addStars.transform.parent = YourMarkObjParent.transform;
                addStars.transform.localScale = new Vector3(1f, 1f, 1f);
                addStars.transform.localPosition = new Vector3(fXpositionMission, 22, 0.0f);

                addStars.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
                addStars.GetComponent<UISprite>().depth = 17;
                addStars.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;

                fXpositionMission += 72.0f;

                iTween.ScaleFrom(addStars, new Vector3(2f, 2f, 2f), 1f);
                arrItem.Add(addStars);
                yield return new WaitForSeconds(0.2f);
            }
        }
        // The badge shows only in normal mode and only when score is strictly greater than
        // high_score; an equal score does not count.
        if (Convert.ToInt32(ht_Score_Setting["score"].ToString()) > Convert.ToInt32(ht_Score_Setting["high_score"].ToString()) && _isMission.Equals(false)) {
            SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
            highScoreSprite.SetActive(true);
        }
        yield return new WaitForSeconds(2f);
        // Destroy takes effect at the end of the frame, so the event handling below still runs.
        Destroy(gameObject);

        // A cleared chapter goes straight to the chapter clear screen and skips StepScoreEnd;
        // every other case, including no mission_info, raises StepScoreEnd.
        if(ht_Score_Setting["mission_info"] != null) {
            if(ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "chap_pass_yn", "N").ToString().Equals("Y")) {
                MissionButtonEvent();
            }
            else {
                if(StepScoreEnd != null) StepScoreEnd(this, null);
            }
        }
        else {
            if(StepScoreEnd != null) StepScoreEnd(this, null);
        }
    }

    private void OkButtonEvent() {
        if (StepScoreEnd != null)
            StepScoreEnd(this, null);
        Destroy(gameObject);
    }

    private void RetryButtonEvent() {
        if (StepScoreReplay != null)
            StepScoreReplay(this, null);
        Destroy(gameObject);
    }

    private CommonFunction _commonFunction = new CommonFunction();
    /// <summary>
    /// Unlike the other handlers this one does not destroy the screen; mission mode uses the static
    /// mission list call, normal mode the chapter list.
    /// </summary>
    private void ListButtonEvent() {
        if (_isMission) {
            CommonFunction.MissionListGo();
        } else {
            _commonFunction.ChapterListGo();
        }
    }

    /// <summary>
    /// Reached from StarScore when the chapter is cleared and by the MissionButtonEvent message;
    /// the new MissionChapterClear screen receives mission_info through setMissionChapterClear.
    /// </summary>
    private void MissionButtonEvent() {
        Destroy(gameObject);
        GameObject mission = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
        mission.SendMessage("setMissionChapterClear", ht_Score_Setting["mission_info"] as Hashtable);
    }

    private float fXpositionMission = -180;
}
