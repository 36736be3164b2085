using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static StudyScene;

// Job 27: the vocabulary battle through VocaBattleManager (the root "VocaBattleRoot", tagged so the cubes' click
// receivers find it) on what the lobby leaves: BattleSocketManager's room with the rival (the test's channel,
// BattlePair), the 3x3 layout and the relay's sentence list (battle_sentlist). Reply tp4120: the round's score.
public class Job27_VocaBattleTests
{
    // Both in one room with the layout (cube 4 two floors high) and the sentences, the balance bar pushed from the
    // first member's side; then the scene: nine cube parents under CubeParents, the balance bar the socket manager
    // finds by name, and the prefabs the cubes instantiate: a floor with its letter buttons, its own-checks.
    static VocaBattleManager Scene(BattlePair pair)
    {
        pair.Join("VO");
        BattleSocketManager.arrNineOwnCheck = new[] { 1, 1, 1, 1, 2, 1, 1, 1, 1 };
        BattleSocketManager.sentenceDataHolder = BattleSocketManager._room.GetSentList();
        BattleBalanceBar.balanceBarDirection = 1;
        pair.Game.LoadScene("VocaBattle");
        pair.Game.Root<ComboManager>();

        GameObject floor = Resources.Load<GameObject>("Prefabs/VocaBattleCube1");
        Part(floor, "", typeof(BoxCollider), typeof(UIPanel), typeof(VocaBattleFloor));
        Part(floor, "Panel_Label/_CorrectLabel", typeof(UILabel));
        Part(floor, "Cube_bg", typeof(UITexture));
        VocaBattleClickEventReceiver enter = floor.AddComponent<VocaBattleClickEventReceiver>();
        enter.buttonKey = "CUBE_IN";
        enter.Cube = floor;
        enter.Common = Part(floor, "Panel_Sub/Common");
        enter.SingleCount = Part(floor, "Panel_Sub/SingleCount");
        enter.OwnSet = Part(floor, "Panel_Sub/OwnSet");
        foreach (string side in new[] { "Left", "Right" })
        {
            GameObject button = Part(enter.Common, "Button_" + side, typeof(BoxCollider), typeof(UIPanel));
            Part(button, "Background", typeof(UISprite));
            VocaBattleClickEventReceiver letter = button.AddComponent<VocaBattleClickEventReceiver>();
            letter.buttonKey = "BUTTON_" + side.ToUpper();
            letter.btnLText = letter.btnRText = Part(button, "Label", typeof(UILabel));
        }
        Part(enter.Common, "Input/Label", typeof(UILabel));
        Part(enter.Common, "ButtonExitCube", typeof(BoxCollider));
        Part(Resources.Load<GameObject>("Prefabs/VocaBattleOwnCube"), "sprite", typeof(UISprite));
        Part(Resources.Load<GameObject>("Prefabs/VocaBattelCubeCheckCount"), "Sprite", typeof(UISprite));

        VocaBattleManager manager = new GameObject("VocaBattleRoot") { tag = "VocaBattleRoot" }.AddComponent<VocaBattleManager>();
        manager.BalanceBar.name = "BattleBalanceBarPrefs";
        manager.BalanceBar.AddComponent<BattleBalanceBar>();
        for (int i = 0; i < 9; i++)
            Part(manager.CubeParents, i + "_CubeParent", typeof(VocaBattleCube)).GetComponent<VocaBattleCube>().VsGauagebar.AddComponent<UISlider>();
        return manager;
    }

    static VocaBattleCube Cube(int i) => GameObject.Find(i + "_CubeParent").GetComponent<VocaBattleCube>();

    static int Top(int i) => Cube(i)._info.FloorList.Last();

    static Transform Floor(int i) => GameObject.Find(i.ToString()).transform;

    static string Label(int i) => Floor(i).Find("Panel_Label/_CorrectLabel").GetComponent<UILabel>().text;

    static Transform Button(int cube, string side) => Floor(cube).Find("Panel_Sub/Common/Button_" + side);

    // The player taps the cube, lets the zoom settle, then presses the button showing each next letter.
    static void Enter(BattlePair pair, int cube)
    {
        Floor(cube).SendMessage("OnClick");
        pair.Game.Frames(30);
    }

    static void Claim(BattlePair pair, int cube, string word)
    {
        Enter(pair, cube);
        foreach (char letter in word)
            new[] { "Left", "Right" }.Select(side => Button(cube, side)).First(b => b.Find("Label").GetComponent<UILabel>().text == letter.ToString())
                .SendMessage("OnClick");
        Assert.True(pair.Game.RunUntil(() => Top(cube) == 0), "cube " + cube + " not claimed");
    }

    [Fact]
    public void Job27_VocaBattle()
    {
        using var pair = new BattlePair();
        VocaBattleManager manager = Scene(pair);
        pair.Game.Frames(70);

        // The grid: each cube's floor shows its word's meaning from the sentence list; cube 4 stands two floors high.
        Assert.Equal(new[] { "고양이", "개", "태양", "책", "사과" }, Enumerable.Range(0, 5).Select(Label));
        Assert.Equal(new[] { -1, -1 }, Cube(4)._info.FloorList);
        Assert.True(manager.BalanceBar.activeSelf);

        // Typing "cat" in cube 0 claims it: a yellow floor of the game's own, the shared balance bar moves its way,
        // and the rival's copy of the cube learns the claim by RPC.
        Claim(pair, 0, "cat");
        Assert.Same(Cube(0).YellowCube, Floor(0).Find("Cube_bg").GetComponent<UITexture>().mainTexture);
        Assert.Equal(new[] { -1, 0 }, Cube(0)._info.FloorList);
        UISlider bar = manager.BalanceBar.GetComponent<BattleBalanceBar>().balanceBar;
        Assert.True(pair.Game.RunUntil(() => bar.value == 0.525f), "balance bar at " + bar.value);
        Assert.True(pair.Game.RunUntil(() => pair.RivalCalls.Any(c => c.Contains("\"FloorList\":[-1,0]"))), "rival not told");
        Assert.Equal(0, (int)JObject.Parse(pair.RivalCalls.First(c => c.Contains("[-1,0]")))["CubeIndex"]);

        // The top row makes a bingo: the round ends for both, the score goes to tp4120 and the room closes back to
        // the lobby, which then shows the final result.
        Claim(pair, 1, "dog");
        Claim(pair, 2, "sun");
        Assert.True(pair.Game.RunUntil(() => GameObject.Find("BingoParticle(Clone)") != null), "no bingo");
        Assert.True(pair.Game.RunUntil(() => Equals(pair.RivalValues.GetValueOrDefault("request_finish"), 0.0)), "rival not told the round ends");
        Assert.True(pair.Game.RunUntil(() => Application.loadedLevelName == "BattleLobby", 1000), "not back in the lobby");
        Assert.Contains("/tp/interface/tp4120", pair.Game.Server.Requests);
        Assert.True(ValueManagerBattle.isNeedShowFinalRoundPopup);
        Assert.Equal("1", BattleResult.room_id);
    }

    [Fact]
    public void Job27_VocaBattle_WrongLetter_LocksTheButtonsForASecond()
    {
        using var pair = new BattlePair();
        Scene(pair);
        pair.Game.Frames(70);
        Enter(pair, 3);
        Transform wrong = new[] { "Left", "Right" }.Select(side => Button(3, side)).First(b => b.Find("Label").GetComponent<UILabel>().text != "b");

        wrong.SendMessage("OnClick");
        Assert.False(wrong.GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.red, wrong.Find("Background").GetComponent<UISprite>().color);
        Assert.Equal("", Floor(3).Find("Panel_Sub/Common/Input/Label").GetComponent<UILabel>().text);
        pair.Game.Frames(35);
        Assert.True(Button(3, "Left").GetComponent<BoxCollider>().enabled);
        Assert.Equal(Color.white, Button(3, "Right").Find("Background").GetComponent<UISprite>().color);
        Assert.Equal(-1, Top(3));
    }

    [Fact]
    public void Job27_VocaBattle_RivalsCubeStates_ShowItPlayingAndItsRedFloor_MalformedIgnored()
    {
        using var pair = new BattlePair();
        Scene(pair);
        pair.Game.Frames(70);

        pair.RivalRoom.RPC("SetCubeInfo", "{\"CubeIndex\":4,\"FloorList\":[-1,-1],\"JoinState\":[false,true]}");
        Assert.True(pair.Game.RunUntil(() => GameObject.Find("GamePlaying") != null), "rival not shown playing");
        pair.RivalRoom.RPC("SetCubeInfo", "{\"CubeIndex\":5,\"FloorList\":[],\"JoinState\":[false,true]}");
        pair.RivalRoom.RPC("SetCubeInfo", "{\"CubeIndex\":4,\"FloorList\":[-1,-1,1],\"JoinState\":[false,false]}");

        Assert.True(pair.Game.RunUntil(() => Top(4) == 1), "rival's floor not added");
        Assert.Same(Cube(4).RedCube, Floor(4).Find("Cube_bg").GetComponent<UITexture>().mainTexture);
        Assert.True(pair.Game.RunUntil(() => GameObject.Find("GamePlaying") == null));
        Assert.Equal(new[] { -1 }, Cube(5)._info.FloorList);
    }

    [Fact]
    public void Job27_VocaBattle_TimeUp_EndsTheRoundWithItsScore()
    {
        using var pair = new BattlePair();
        Scene(pair);
        pair.Game.Frames(70);
        Claim(pair, 8, "bird");

        BattleBalanceBar.balanceBarTimeout = 1;
        Assert.True(pair.Game.RunUntil(() => GameObject.Find("TimeOverParticle(Clone)") != null, 200), "round not ended");
        Assert.Contains("/tp/interface/tp4120", pair.Game.Server.Requests);
        Assert.True(pair.Game.RunUntil(() => Application.loadedLevelName == "BattleLobby", 1000), "not back in the lobby");
        Assert.Null(BattleSocketManager._room);
    }

    // The guide's finger lights the choice it lands on: first the right one, then the left one.
    [Fact]
    public void Job27_VocaBattle_GuideFinger_LightsTheChoiceItLandsOn()
    {
        using var game = new GameFixture();
        VocaBattleNowPlaying guide = game.Root<VocaBattleNowPlaying>();
        UISprite left = Part(guide.gameObject, "Left", typeof(UISprite)).GetComponent<UISprite>();
        UISprite right = Part(guide.gameObject, "Right", typeof(UISprite)).GetComponent<UISprite>();
        (guide.Left, guide.Right, guide.Finger) = (left.gameObject, right.gameObject, Part(guide.gameObject, "Finger"));

        game.Frames(8);
        Assert.Equal(("img_word_b06_02_off", "img_word_b06_03_on"), (left.spriteName, right.spriteName));
        game.Frames(12);
        Assert.Equal(("img_word_b06_02_on", "img_word_b06_03_off"), (left.spriteName, right.spriteName));
    }
}
