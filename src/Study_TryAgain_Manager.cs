/*
 * Shows the try-again panel and passes the player's choice to listeners through static events.
 * Start pauses the time gauge through the tagged object. From the second activation on, OnEnable
 * plays the try-again sound and hides the item carrier unless the study kind is "speak". It then
 * starts a coroutine that lays out and reveals the buttons after a delay. Each button handler
 * stops non-looping sound, raises its event and deactivates the panel, and OnDisable then hides
 * the buttons for the next showing.
 */
using UnityEngine;
using System;
using System.Collections;



public class Study_TryAgain_Manager : MonoBehaviour {
    
    //버튼이 가지는 위치 값이 다름으로 게임오브젝트로 지정해서 사용하기로함
    public GameObject BtnList;
    public GameObject BtnReplay;
    public GameObject BtnNext;
    

    public UILabel label;
    /// <summary>
    /// Unity runs OnEnable before Start, so the first enable skips the effects. Start clears the
    /// flag again, but OnDisable sets it before any later OnEnable, so only the initial activation
    /// is skipped.
    /// </summary>
    bool isSoundActice;

	// Use this for initialization
	void Start () 
    {
        SoundManager.RetrunSoundPitch();
        
        this.gameObject.transform.localPosition = new Vector3(0, 0, -5);

        isSoundActice = false;

        GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause").SendMessage("PauseTimeGauage");
	}
	
    void OnEnable()
    {
        SoundManager.StopNoLoopingSound();
        
        if(isSoundActice)
        {
            if (!(ValueManager.getInstance.hashValue["study_kind"].Equals("speak")))
            {
                GameObject itemObj = GameObject.FindGameObjectWithTag("GameItemCarrier");
                // Clears the shared item flag before the carrier is told to move down.
                Study_TimeGauage_Manager.isitemOnOff = false;
                itemObj.SendMessage("MoveDownEvent");
            }

            SoundManager.PlaySound(Sound.EFF_STU_BT_TRY);
            // Started by name, so StopCoroutine can stop it with the same string. Deactivating the
            // panel also halts it before the buttons appear.
            StartCoroutine("TryAgainButtonTimeSetting");
        }

        isSoundActice = true;
    }

    void OnDisable()
    {
        isSoundActice = true;

        BtnList.SetActive(false);
        BtnReplay.SetActive(false);
        BtnNext.SetActive(false);
    }


    /// <summary>
    /// label 효과가 보이고 다음 버튼이 보이기 위한 시간 세팅
    /// 다음버튼 효과 애니메이션 호출
    /// using Coroutine
    /// </summary>
    IEnumerator TryAgainButtonTimeSetting()
    {
        yield return new WaitForSeconds(0.7f);

        //SVO, 3지선다, 40문제일 때 예외처리
        if (Application.loadedLevelName.Equals(Scene.SC_SVO.Attribute()))
        {
            // In the SVO scene only two buttons show, at x -50 and 50. Every other scene shows
            // three, at -95, 0 and 95, all at y -180.
            BtnList.transform.localPosition = new Vector3(-50, -180, 0);
            BtnReplay.transform.localPosition = new Vector3(50, -180, 0);

            BtnList.SetActive(true);
            BtnReplay.SetActive(true);
            BtnNext.SetActive(false);
        }
        else
        {
            //종합 검사의 경우 다음버튼 필요
               BtnList.transform.localPosition = new Vector3(-95, -180, 0);
               BtnReplay.transform.localPosition = new Vector3(0, -180, 0);
               BtnNext.transform.localPosition = new Vector3(95, -180, 0);

               BtnList.SetActive(true);
               BtnReplay.SetActive(true);
               BtnNext.SetActive(true);
        }
        // Each button gets a 0.5-second punch of scale 1 on x and y once its layout is set.
        iTween.PunchScale(BtnList.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        iTween.PunchScale(BtnReplay.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        iTween.PunchScale(BtnNext.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
    }


    /// <summary>
    /// 목차보기 버튼
    /// </summary>
    void TryAgainList()
    {
        StopTryAgainSound();

        if(SceneManager.getInstance() != null)
        {
            // Navigation needs a SceneManager instance, but the event below is raised either way,
            // so subscribers may add their own handling of the list choice.
            if(ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0")
            {
                CommonFunction.MissionListGo();
            }
            else
            {
                SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), false);
            }
        }
        //기존처럼 이벤트를 핸들링하게 해본다
        //  커리큘럼의 경우는 스터디매니저의 커리큘럼 결과 일 경우 챕터리스트로 이동시키도록한다
        if (TryAgain_List != null)
        {
            TryAgain_List(this, null);
        }

        // Deactivation runs OnDisable, which hides all three buttons until the coroutine shows
        // them again.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 다시 풀기 버튼
    /// </summary>
    void TryAgainReplay()
    {
        StopTryAgainSound();

        // No navigation happens here; restarting is left to TryAgain_Replay subscribers.
        if (TryAgain_Replay != null)
        {
                TryAgain_Replay(this, null);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 종합검사 다 풀고 나서 다음 버튼 -> 결과표로
    /// </summary>
    void TryAgainNext()
    {
        StopTryAgainSound();
        if (TryAgain_Next != null)
        {
            TryAgain_Next(this, null);
        }
        
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// tryagain 버튼 누른 뒤 사운드 재생 막는 method
    /// </summary>
    void StopTryAgainSound()
    {
        SoundManager.StopNoLoopingSound();
    }
    #region EventHandler
    /// <summary>
    /// These events are static, so subscribers are shared by every panel instance and stay attached
    /// until they unsubscribe. Handlers receive the panel as sender and null event args.
    /// </summary>
    public static event EventHandler TryAgain_List;
	public static event EventHandler TryAgain_Replay;
    public static event EventHandler TryAgain_Next;
    #endregion
}

/// <summary>
/// 클릭 시 공유 링크를 연다.
/// </summary>
public class LoadWebPage : MonoBehaviour
{
    /// <summary>
    /// Compared exactly with two fixed names; any other value makes a click do nothing.
    /// </summary>
    public string targetName;

    void OnClick()
    {
        //페이스북
        if (targetName.Equals("Facebook"))
        {
            Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fnews.donga.com%2F3%2Fall%2F20130829%2F57305478%2F1");
        }
        else if (targetName.Equals("Twitter"))
        {
            Application.OpenURL("https://twitter.com/intent/tweet?original_referer=http%3A%2F%2Fwww.christiantoday.co.kr%2Fview.htm%3Fid%3D266440&related=ChtodayNews&text=%EB%B0%B1%EC%84%9D%EB%8C%80%2C%20%EC%84%B1%EA%B2%B0%EB%8C%80%2C%20%EC%84%B1%EA%B3%B5%ED%9A%8C%EB%8C%80%E2%80%A6%20%EC%9E%AC%EC%A0%95%EC%A7%80%EC%9B%90%20%EC%A0%9C%ED%95%9C%EB%8C%80%ED%95%99%EC%97%90%20%3A%3A%20%EC%A2%85%EA%B5%90%EC%8B%A0%EB%AC%B8%201%EC%9C%84%20%ED%81%AC%EB%A6%AC%EC%8A%A4%EC%B2%9C%ED%88%AC%EB%8D%B0%EC%9D%B4%20Christian%20Today&tw_p=tweetbutton&url=http%3A%2F%2Fwww.christiantoday.co.kr%2Fview.htm%3Fid%3D266440&via=ChtodayNews");
        }
    }


}
