/*
 * Shows an incoming battle invitation as a bar that drops in from the top of the screen, then
 * answers it by accept, reject or timeout. Start clears any result popup and lays the bar out.
 * When the drop-in tween finishes, its callback starts a one-second countdown. OnAccept, OnReject
 * or an expired countdown each record a status, tell BattleSocketManager and call
 * DismissNoticeBar, which slides the bar back up and destroys the object when that tween ends.
 * OnDestroy sends a rejection only if no status was recorded, so an invite that disappears
 * unanswered is still declined once.
 */
using System;
using UnityEngine;

// 대전 신청 원도배 Script
public class BattleNoticeBar : MonoBehaviour
{
    public GameObject panel;            // panel UI 로 인해 동작하는 게임오브젝트
    public Camera orthCamera;

    public UISprite background;         // 배경 스프라이트
    public UISprite backgroundBottom;   // 배경 하단 스프라이트
    public UISprite countdownSprite;    // 카운트 다운 스프라이트
    public UISprite battleService;

    public UILabel message;             // 셔플대전 상세 메시지

    public GameObject photo;            // 친구 사진
    public GameObject ProfilePhoto;     // 친구사진이 보여지는 곳
    public GameObject buttons;          // 대전 신청 원도배창 수락/거절 버튼

    public int countdownTime = 9;       // 카운트 다운 시간

    /// <summary>
    /// Stays EXCEPTION until an answer is recorded; OnDestroy relies on this to tell an unanswered
    /// invite from an answered one.
    /// </summary>
    private NoticeBarStatus status = NoticeBarStatus.EXCEPTION;     // 원도배 상태

    // 원도배 상태
    private enum NoticeBarStatus
    {
        ACCEPT,     // 승낙
        REJECT,     // 거절
        TIMEOUT,    // 응답 없음
        EXCEPTION   // 예외
    }

    private void Start()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("BattleResultPopup");
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }

        InitUISettings();
    }

    // 원도배 초기화
    private void InitUISettings()
    {
        // The bar is sized from the screen: the background width is Screen.width ×
        // orthographicSize − 10, and the bottom strip is 50 wider; with 1080 px and size 1 that
        // gives 1070 and 1120.
        Vector3 vec = background.transform.localScale;
        (background.transform as Transform).localScale = new Vector3(vec.x, vec.y, vec.z);
        (background.gameObject.GetComponent<UISprite>() as UISprite).width = (int)((Screen.width * orthCamera.orthographicSize) - 10);
        // vec.x now holds the background width, so later positions are measured from the bar's
        // edges: with 1070, the photo sits at −465, the buttons at 335 and the message is 520
        // wide.
        vec = new Vector3((background.gameObject.GetComponent<UISprite>() as UISprite).width, vec.y, vec.z);

        Vector3 bottomVec = backgroundBottom.transform.localScale;
        (backgroundBottom.transform as Transform).localScale = new Vector3(bottomVec.x, bottomVec.y, bottomVec.z);
        (backgroundBottom.gameObject.GetComponent<UISprite>() as UISprite).width = (int)((Screen.width * orthCamera.orthographicSize) + 40);

        ProfilePhoto.transform.localPosition = new Vector3((-vec.x / 2) + 70, 80, 0);
        buttons.transform.localPosition = new Vector3((vec.x / 2) - 200, 80, 0);

        panel.transform.localPosition = new Vector3
        (panel.transform.localPosition.x, (Screen.height * 0.5f) * orthCamera.orthographicSize, panel.transform.localPosition.z);

        // The target is one background height lower, so the bar drops exactly its own height into
        // view.
        Vector3 endPos = new Vector3
        (panel.transform.localPosition.x, panel.transform.localPosition.y - (background.gameObject.GetComponent<UISprite>() as UISprite).height,
         panel.transform.localPosition.z);

        TweenPosition tween = TweenPosition.Begin(panel, 1.3f, endPos);
        tween.method = UITweener.Method.BounceIn;
        // The countdown starts only after this 1.3-second bounce finishes, through NoticeBarShown
        // on this object.
        tween.callWhenFinished = "NoticeBarShown";
        tween.eventReceiver = gameObject;

        // 카운트 다운 이미지 변경
        countdownSprite.spriteName = "icon_educombo_num" + countdownTime.ToString();

        var member_name = ValueManagerBattle.Battle_RivalInfo.getObject("member_name", "").ToString();
        var member_email = ValueManagerBattle.Battle_RivalInfo.getObject("member_email", "").ToString();
        message.width = Mathf.FloorToInt(((int)vec.x) - 550);
        var loc = message.gameObject.GetComponent<UILocalize> ();
        loc.key = "BAT_POPUP_DEF_BATTLE_ACCEPT";
        // The localized invitation text is loaded first, so the format call below has a
        // placeholder to fill with "name(email)".
        loc.value = Localization.Get (loc.key);
        Perform.OnMainThread (new Task (() => {
            message.text = string.Format(message.text, member_name + "(" + member_email + ")");
        }));

        photo.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);

        // Only the "VO" and "WR2" service types change the icon; any other type keeps the sprite
        // set in the scene.
        if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
            battleService.spriteName = "library_view_studyicon_Vocabulary";
        else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
            battleService.spriteName = "library_view_studyicon_Sentencemaking";
    }

    private void NoticeBarShown()
    {
        // 1초마다 시작
        InvokeRepeating("StartCountDown", 0f, 1f);
    }

    private void NoticeBarHide()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Each tick shows the current number and then decrements it; with countdownTime 9, the ticks
    /// at 0 to 8 s show 9 down to 1, and the tick at 9 s finds 0 and times out.
    /// </summary>
    private void StartCountDown()
    {
        if (this.countdownTime > 0)
        {
            this.countdownSprite.spriteName = "icon_educombo_num" + this.countdownTime.ToString();
            this.countdownTime--;
        }
        else
        {
            // Setting TIMEOUT before dismissing keeps OnDestroy from sending a second rejection.
            this.status = NoticeBarStatus.TIMEOUT;

            BattleSocketManager.RejectBattleInvite(false);

            DismissNoticeBar();
        }
    }

    private void OnAccept()
    {
        status = NoticeBarStatus.ACCEPT;

        BattleSocketManager.AcceptBattleInvite();

        DismissNoticeBar();
    }

    private void OnReject()
    {
        status = NoticeBarStatus.REJECT;

        BattleSocketManager.RejectBattleInvite(false);

        DismissNoticeBar();
    }

    private void DismissNoticeBar()
    {
        // Stopping the countdown first keeps a later tick from timing out an invite that was
        // already answered.
        CancelInvoke("StartCountDown");

        // Moves up by the background's localScale.y over 0.1 s; NoticeBarHide then destroys the
        // whole bar.
        Vector3 endPos = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y +
            background.transform.localScale.y, panel.transform.localPosition.z);
        
        UITweener tween = TweenPosition.Begin(panel, 0.1f, endPos);
        tween.method = UITweener.Method.EaseOut;
        tween.callWhenFinished = "NoticeBarHide";
        tween.eventReceiver = gameObject;
    }

    private void OnDestroy()
    {
        // Only an invite with no recorded answer is rejected here.
        if (this.status == NoticeBarStatus.EXCEPTION)
        {
            BattleSocketManager.RejectBattleInvite(false);
        }

        Resources.UnloadUnusedAssets();
    }
}
