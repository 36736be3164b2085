/*
 * After a round, records each player's score and winner in the shared ValueManagerBattle info
 * tables. It then sends those tables to the two result panels, plays a win or lose sound and,
 * three seconds later, loads the next battle scene. If either player's info is missing, nothing is
 * shown and no scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  이어하기 결과
 */
public class BattleRoundResult : MonoBehaviour {
    private Hashtable MemberInfo;       // 회원 정보
    private Hashtable htRoundResult;    // Round Result 정보

    public UISprite _Round;         // 라운드 정보.

    public GameObject MyInfoResult;         // 나 결과
    public GameObject RivalInfoResult;      // 상대 결과


    private  IEnumerator SetRoundCount(Hashtable ht)
    {
        htRoundResult = ht;

        string strRoundCount = htRoundResult.getObject("RoundCount", "1").ToString();
        if (ValueManagerBattle.Battle_MyInfo != null && ValueManagerBattle.Battle_RivalInfo != null)
        {
            _Round.spriteName = "title_round" + strRoundCount;

            string winner = "N";

            // int.Parse throws on a non-numeric score, which ends the coroutine.
            int MyScore= int.Parse(htRoundResult.getObject("MyScore", "0").ToString());
            int RivalScore = int.Parse(htRoundResult.getObject("RivalScore", "0").ToString());
            // A tie leaves both sides "N".
            if (MyScore > RivalScore) { 
                winner = "Y";
            }
            
            // These writes change the shared static info, so later readers see this round's score
            // and winner.
            ValueManagerBattle.Battle_MyInfo["WinnerState"] = winner;
            ValueManagerBattle.Battle_MyInfo["score"] = MyScore;


            if (winner == "Y")
            {
                SoundManager.PlaySound(Sound.EFF_BT_WIN_SCRIPT);
            }
            else
            {
                SoundManager.PlaySound(Sound.EFF_BT_LOSE_SCRIPT);
            }

            MyInfoResult.SendMessage("setData", ValueManagerBattle.Battle_MyInfo);

            winner = "N";
            if (MyScore < RivalScore){
                winner = "Y";
            }

            ValueManagerBattle.Battle_RivalInfo["WinnerState"] = winner;
            ValueManagerBattle.Battle_RivalInfo["score"] = RivalScore;

            RivalInfoResult.SendMessage("setData", ValueManagerBattle.Battle_RivalInfo);
            yield return new WaitForSeconds(3);
            SceneManager.getInstance().LoadScene(Scene.SC_SM_BAT.Attribute(), true);
        }
    }

    private void OnDestroy()
    {
        SoundManager.StopNoLoopingSound();
    }


}
