using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 28: the sentence battle through SentenceMakingBattle ("SentenceMaking") with NewSentenceBattleManager
// ("SentenceManager"), its round marks (NewSentenceBattleRoundManager) and timer (SentenceBattleLeftTimer), on
// BattleSocketManager's room with the rival (the test's channel, BattlePair) and the relay's sentence list; then the
// final result (BattleResult, opened by the lobby). Replies: battle_sentlist, tp4120 (the score), tp4130 (the result).
public class Job28_SentenceBattleTests
{
    // What the lobby leaves (both in one room, the sentences, both members' info), then the scene: the labels and
    // floor the manager finds by tag, the dice controller and dice prefabs, the round marks and the timer bar.
    static SentenceMakingBattle Scene(BattlePair pair)
    {
        pair.Join("WR2");
        BattleSocketManager.sentenceDataHolder = BattleSocketManager._room.GetSentList();
        ValueManagerBattle.Battle_MyInfo = PopupManager.Hash("member_no", "1001", "member_name", "Minji Kim");
        ValueManagerBattle.Battle_RivalInfo = PopupManager.Hash("member_no", "1002", "member_name", "Jisoo Park");
        pair.Game.LoadScene("SentenceMakingBattle");
        new GameObject("Camera3D") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("SentenceQ") { tag = "SentenceQ" }.AddComponent<UILabel>();
        new GameObject("SentenceA") { tag = "SentenceA" }.AddComponent<UILabel>();
        new GameObject("Floor") { tag = "FloorCollider" }.AddComponent<MeshCollider>();
        Job11_SentenceMakingTests.DiceControls(pair.Game);
        foreach (string size in new[] { "05", "07", "09", "11", "13", "16" })
            Job11_SentenceMakingTests.DiePrefab("dice_" + size);
        NewSentenceBattleManager manager = pair.Game.Root<NewSentenceBattleManager>("SentenceManager");
        manager.camera.transform.position = new Vector3(0, 10, 0);
        manager.InCorrectTimer.AddComponent<NewSentenceBattleIncorrectTimerManager>();
        manager.InCorrectTimer.SetActive(false);
        SentenceMakingBattle battle = pair.Game.Root<SentenceMakingBattle>("SentenceMaking");
        battle.sentenceManager = manager.gameObject;
        NewSentenceBattleRoundManager rounds = battle.RoundManager.AddComponent<NewSentenceBattleRoundManager>();
        foreach (GameObject side in new[] { rounds.MyRound, rounds.OtherRound })
        {
            Part(side, "Texture");
            for (int i = 1; i <= 3; i++)
                Part(side, i.ToString(), typeof(UISprite)).GetComponent<UISprite>().spriteName = "ico_victory_off";
        }
        battle.BattleSliderBar.AddComponent<SentenceBattleLeftTimer>().Slider.AddComponent<UISprite>();
        pair.Game.Frames(2);
        pair.RivalRoom.AddServerValue("SentenceBattleStartSync", 1);
        return battle;
    }

    // The final result popup the lobby opens: both members' parts.
    static void ResultPrefab()
    {
        BattleResult result = Resources.Load<GameObject>("Prefabs/BattleResult").GetComponent<BattleResult>();
        foreach (GameObject side in new[] { result.MyInfoResult, result.RivalInfoResult })
        {
            side.AddComponent<BattleResultInfo>().LoseSprite.AddComponent<UISprite>();
            Part(side, "WeeklyMedal", typeof(UISprite));
        }
    }

    static string Text(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<UILabel>().text;

    static string Mark(SentenceMakingBattle battle, string side, int n) =>
        ((GameObject)typeof(NewSentenceBattleRoundManager).GetField(side).GetValue(battle.RoundManager.GetComponent<NewSentenceBattleRoundManager>()))
        .transform.Find(n.ToString()).GetComponent<UISprite>().spriteName;

    static bool Shows(BattlePair pair, string question) => pair.Game.RunUntil(() => Text("SentenceQ") == question && Job11_SentenceMakingTests.Dice().Length == 6, 600);

    [Fact]
    public void Job28_SentenceBattle()
    {
        using var pair = new BattlePair();
        SentenceMakingBattle battle = Scene(pair);

        // Both started: the first sentence's meaning and its blank, dice of the blank's words and decoys, the timer.
        Assert.True(Shows(pair, "나는 고양이가 있다"), "first sentence not cast");
        Assert.Equal("I have a [FF0000][[-][6A3A25]cat[-][FF0000]][-]", Text("SentenceA"));
        Assert.Equal(new[] { "You", "cat", "dog", "dog", "the", "walk" }, Job11_SentenceMakingTests.Dice().Select(d => d.DiceTopFaceLabel()).OrderBy(w => w, StringComparer.Ordinal));
        pair.Game.Frames(30);
        Assert.InRange(battle.BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().Slider.GetComponent<UISprite>().fillAmount, 0.97f, 0.99f);

        // Each sentence filled wins a round mark and tells the rival (its dice go, a new sentence comes);
        // the third ends the battle: the score to tp4120, the rival's round end too closes the room.
        Job11_SentenceMakingTests.TapDie("cat");
        Assert.True(pair.Called("OnRemoveCorrectDice cat") && pair.Called("OnSentenceClearAndRemoveAllDice"));
        Assert.Equal("ico_victory_on", Mark(battle, "MyRound", 1));
        Assert.True(Shows(pair, "너는 개를 산책시킨다"), "second sentence not cast");
        Job11_SentenceMakingTests.TapDie("dog");
        Assert.True(Shows(pair, "우리는 해를 본다"), "third sentence not cast");
        Job11_SentenceMakingTests.TapDie("sun");
        Assert.Equal("ico_victory_on", Mark(battle, "MyRound", 3));
        Assert.Equal("ico_victory_off", Mark(battle, "OtherRound", 1));
        Assert.True(pair.Called("AllSentenceFinished"));
        // The round result: not ahead of the rival's points (a tie), so the game adds its 1 to OneRoundFinishValue.
        Assert.True(pair.Game.RunUntil(() => pair.RivalValues.TryGetValue("OneRoundFinishValue", out object v) && Equals(v, 1.0), 1000), "no round result");
        Assert.Contains("/tp/interface/tp4120", pair.Game.Server.Requests);
        pair.RivalRoom.AddServerValue("OneRoundFinishValue", 1);
        Assert.True(pair.Game.RunUntil(() => Application.loadedLevelName == "BattleLobby", 1000), "not back in the lobby");

        // The lobby opens the final result (tp4130): points, both members, who won, last week's medals.
        Job26_BattleLobbyTests.Lobby(pair.Game);
        ResultPrefab();
        Assert.True(pair.Game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<BattleResult>().FirstOrDefault()?.txt_BattlePoint.text == "30"), "no result");
        BattleResult result = UnityEngine.Object.FindObjectsOfType<BattleResult>().First();
        Assert.Equal("15", result.txt_LevelPoint.text);
        BattleResultInfo me = result.MyInfoResult.GetComponent<BattleResultInfo>(), rival = result.RivalInfoResult.GetComponent<BattleResultInfo>();
        Assert.Equal(new[] { "Minji Kim", "Jisoo Park" }, new[] { me.MemberName.text, rival.MemberName.text });
        Assert.True(me.WinParticle.activeSelf);
        Assert.True(rival.LoseSprite.GetComponent<UISprite>().enabled);
        Assert.Equal("weeklymedal_small04", result.MyInfoResult.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName);
        Assert.Equal("weeklymedal_small01", result.RivalInfoResult.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName);
        Assert.False(ValueManagerBattle.isNeedShowFinalRoundPopup);
    }

    [Fact]
    public void Job28_SentenceBattle_WrongDie_RunsThePenaltyTimerOnly()
    {
        using var pair = new BattlePair();
        SentenceMakingBattle battle = Scene(pair);
        Assert.True(Shows(pair, "나는 고양이가 있다"), "first sentence not cast");
        GameObject timer = battle.sentenceManager.GetComponent<NewSentenceBattleManager>().InCorrectTimer;

        Job11_SentenceMakingTests.TapDie("walk");
        Assert.True(timer.activeSelf);
        Assert.Equal("I have a [FF0000][[-][6A3A25]cat[-][FF0000]][-]", Text("SentenceA"));
        Assert.Equal(6, Job11_SentenceMakingTests.Dice().Length);
        pair.Game.Frames(50);
        Assert.False(timer.activeSelf);
        Assert.Empty(pair.RivalCalls);
    }

    [Fact]
    public void Job28_SentenceBattle_RivalFillsTheSentence_MarksTheRivalsRoundAndMovesOn()
    {
        using var pair = new BattlePair();
        SentenceMakingBattle battle = Scene(pair);
        Assert.True(Shows(pair, "나는 고양이가 있다"), "first sentence not cast");

        pair.RivalRoom.RPC("OnRemoveCorrectDice", "cat");
        Assert.True(pair.Game.RunUntil(() => Job11_SentenceMakingTests.Dice().Length == 5), "rival's die not removed");
        pair.RivalRoom.RPC("OnSentenceClearAndRemoveAllDice");
        Assert.True(Shows(pair, "너는 개를 산책시킨다"), "next sentence not cast");
        Assert.Equal("ico_victory_on", Mark(battle, "OtherRound", 1));
        Assert.Equal("ico_victory_off", Mark(battle, "MyRound", 1));
    }

    [Fact]
    public void Job28_SentenceBattle_TimeRunsOut_EndsTheRoundForBoth()
    {
        using var pair = new BattlePair();
        Scene(pair);
        Assert.True(Shows(pair, "나는 고양이가 있다"), "first sentence not cast");

        pair.Game.Frames(1800);
        Assert.True(pair.Game.RunUntil(() => Equals(pair.RivalValues.GetValueOrDefault("OneRoundFinishValue"), 1.0)), "round not ended");
        Assert.True(pair.Called("AllSentenceFinished"));
    }

    [Fact]
    public void Job28_BattleResult_ErrorReply_ShowsTheFailureAlert()
    {
        using var pair = new BattlePair();
        pair.Game.Reply("tp4130", "{\"result_code\":\"9001\",\"result_message\":\"no such room\"}");
        ValueManagerBattle.Battle_RivalInfo = PopupManager.Hash("member_no", "1002");
        ValueManagerBattle.isNeedShowFinalRoundPopup = true;
        Job26_BattleLobbyTests.Lobby(pair.Game);
        ResultPrefab();

        Assert.True(pair.Game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE"), "no alert");
        Assert.Equal("", UnityEngine.Object.FindObjectsOfType<BattleResult>().First().txt_BattlePoint.text);
    }
}
