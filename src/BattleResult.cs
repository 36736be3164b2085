/*
 * Shows the final battle result for the room in room_id, against the rival whose member number
 * Awake copies into targetNo. initSceneData requests tp4130 and builds my info table and the
 * rival's, each with winner, bingo and play type. It then plays a win or lose sound, sends each
 * table to its result panel through setData and picks the weekly medal sprites. A result code
 * other than "0000" shows a failure popup, and confirming it returns to the battle lobby.
 */
using UnityEngine;
using System.Collections;

// 대전 결과 화면 Script
public class BattleResult : MonoBehaviour
{
    public static string room_id;           // 방 번호

    public UILabel txt_BattlePoint;         // 대전 포인트
    public UILabel txt_LevelPoint;          // 레벨 포인트
    public UILabel targetNo;                // 대전 상대 고유번호. (대전)

    public GameObject MyInfoResult;         // 나 결과
    public GameObject RivalInfoResult;      // 상대 결과

    private void Awake()
    {
        if (ValueManagerBattle.getInstance != null)
        {
            targetNo.text = ValueManagerBattle.Battle_RivalInfo.getObject("member_no", "").ToString();
        }

        // Without a rival member number, no result is requested.
        if (targetNo.text == "")
            return;

        BattleFinalResult();
    }

    void OnDestroy()
    {
        SoundManager.StopNoLoopingSound();
    }

    private void BattleFinalResult()
    {
        StartCoroutine("initSceneData");
    }

    private IEnumerator initSceneData()
    {
        Hashtable _params = new Hashtable();
        _params.Add("key", "value");
        _params.Add("room_id", room_id);

        WWW www = WWWFactory.create("tp4130", _params);
        WWWRetry retry = new WWWRetry(www, "tp4130", _params);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // A transport error is thrown inside the coroutine, which stops it before any field is
            // filled and without a popup.
            throw new System.Exception(www.error);
        }

        Hashtable results = JSonUtils.JSONStringToHashtable(www.text);
        if (results["result_code"].ToString () == "0000") {
            txt_BattlePoint.text = results.getObject ("add_point", "0").ToString ();
            txt_LevelPoint.text = results.getObject ("plus_point", "0").ToString ();

            string winner = "N";
            string bingo = results.getObject ("bingo_yn", "N").ToString ();
            string playtype = results.getObject ("play_type", "WR2").ToString ();
            string my_win = results.getObject ("win_yn", "N").ToString ();
            string other_win = results.getObject ("other_win_yn", "N").ToString ();

            // Each side's winner flag comes only from its own field; anything other than "Y"
            // counts as not winning, so both sides can be "N".
            if (my_win == "Y")
                winner = "Y";

            Hashtable my_info = (Hashtable)results ["my_rank_info"];
            my_info ["WinnerState"] = winner;
            // bingo_yn and play_type are shared by both sides and are copied into both tables,
            // since each panel's setData reads them from the table it receives.
            my_info ["bingo_yn"] = bingo;
            my_info ["play_type"] = playtype;

            if (winner == "Y") {
                SoundManager.PlaySound (Sound.EFF_BT_WIN);
            } else {
                SoundManager.PlaySound (Sound.EFF_BT_LOSE);
            }

            MyInfoResult.SendMessage ("setData", my_info);

            winner = "N";

            if (other_win == "Y")
                winner = "Y";

            Hashtable rival_info = (Hashtable)results ["other_rank_info"];
            rival_info ["WinnerState"] = winner;
            rival_info ["bingo_yn"] = bingo;
            rival_info ["play_type"] = playtype;

            RivalInfoResult.SendMessage ("setData", rival_info);

            // Setting Medal Image
            int my_prev_week_medal = System.Convert.ToInt32(my_info.getObject("prev_week_medal", "0").ToString());
            // The medal sprite is on a child named WeeklyMedal of each result panel.
            UISprite myInfoImageMedal = MyInfoResult.transform.Find("WeeklyMedal").GetComponent<UISprite>();
            OnSettingMedalImage (myInfoImageMedal, my_prev_week_medal);

            int rival_prev_week_medal = System.Convert.ToInt32(rival_info.getObject("prev_week_medal", "0").ToString());
            UISprite rivalInfoImageMedal = RivalInfoResult.transform.Find("WeeklyMedal").GetComponent<UISprite>();
            OnSettingMedalImage (rivalInfoImageMedal, rival_prev_week_medal);

        } else {
            CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }



    }

    void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
            SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute());
    }

    void OnSettingMedalImage(UISprite image, int count) {
        // 5 or more medals give small04, 3 to 4 give small03, 2 gives small02, and 0, 1 or a
        // negative count gives small01; for example, 4 gives small03.
        if (5 <= count) {
            image.spriteName = "weeklymedal_small04";
        } else if (3 <= count && count < 5) {
            image.spriteName = "weeklymedal_small03";
        } else if (2<= count && count < 3) {
            image.spriteName = "weeklymedal_small02";
        } else {
            image.spriteName = "weeklymedal_small01";
        }
    }
}
