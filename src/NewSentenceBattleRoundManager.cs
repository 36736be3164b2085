/*
 * Places two round-win panels at the left and right screen edges and loads their textures from the
 * player's and the rival's info. Each panel has children named 1, 2 and 3, whose UISprite switches
 * from ico_victory_off to ico_victory_on. IsMyRoundAdd and IsOtherRoundAdd play a sound, light the
 * first slot still off, punch its scale, and return true once slot 3 is lit. MyWinCount keeps the
 * player's lit slot count as a string.
 */
using UnityEngine;

public class NewSentenceBattleRoundManager : MonoBehaviour
{
    public Camera OthCamera;

    public GameObject MyRound;
    public GameObject OtherRound;

    public bool IsMyWin = false;
    public bool IsOtherWin = false;
    public string MyWinCount;

    void Start()
    {
        MyWinCount = "0";
        // Half the screen width times orthographicSize; e.g. width 800 and size 1 give 400, so
        // MyRound lands at x −320 and OtherRound at 385.
        float locWorldPos = OthCamera.orthographicSize * Screen.width / 2f;

        MyRound.transform.localPosition = new Vector3(-locWorldPos + 80, MyRound.transform.localPosition.y, MyRound.transform.localPosition.z);
        // y and z come from MyRound, not OtherRound, so both panels share one row.
        OtherRound.transform.localPosition = new Vector3(locWorldPos - 15, MyRound.transform.localPosition.y, MyRound.transform.localPosition.z);

        // SendMessage calls LoadTextureFromFileOrWWW on the Texture child's components and logs an
        // error if none has that method.
        MyRound.transform.Find("Texture").gameObject.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_MyInfo);
        OtherRound.transform.Find("Texture").gameObject.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);
    }

    public bool IsMyRoundAdd()
    {
        SoundManager.PlaySound(Sound.EFF_BATTLE_CHECK_ROUND_WIN);
        // Slots are checked by name in the order 1, 2, 3, and the first one found off is lit.
        if (MyRound.transform.Find("1").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            MyWinCount = "1";
            MyRound.transform.Find("1").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.Find("1").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            IsMyWin = false;
        }
        else if (MyRound.transform.Find("2").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            MyWinCount = "2";
            MyRound.transform.Find("2").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.Find("2").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            IsMyWin = false;
        }
        else if (MyRound.transform.Find("3").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            MyWinCount = "3";
            MyRound.transform.Find("3").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(MyRound.transform.Find("3").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            // Only lighting slot 3 reports a match win; lighting slot 1 or 2 returns false.
            IsMyWin = true;
        }
        else {
            // All three are already on, so nothing changes on screen and further calls keep
            // returning true.
            MyWinCount = "3";
            IsMyWin = true;
        }

        return IsMyWin;
    }

    public bool IsOtherRoundAdd()
    {
        // A rival round plays the error sound instead of the round-win sound.
        SoundManager.PlaySound(Sound.EFF_ERR);
        // Same slot order as IsMyRoundAdd, but no count string is kept for the rival.
        if (OtherRound.transform.Find("1").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            OtherRound.transform.Find("1").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.Find("1").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            IsOtherWin = false;
        }
        else if (OtherRound.transform.Find("2").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            OtherRound.transform.Find("2").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.Find("2").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            IsOtherWin = false;
        }
        else if (OtherRound.transform.Find("3").GetComponent<UISprite>().spriteName == "ico_victory_off")
        {
            OtherRound.transform.Find("3").GetComponent<UISprite>().spriteName = "ico_victory_on";
            iTween.PunchScale(OtherRound.transform.Find("3").gameObject, iTween.Hash("x", 30, "y", 30, "time", 0.8f));

            IsOtherWin = true;
        }
        else {
            IsOtherWin = true;
        }

        return IsOtherWin;
    }
}
