/*
 * Shared builders for the study scenes, and tests of the in-study item tray. Part finds or makes a
 * child path and adds only missing components; Prefab returns the Resources template that a test
 * then dresses; Managers clears static delegate fields and sets up the persistent managers and
 * chosen chapter; Click fakes a button press; Gauge dresses the time gauge and the prefabs it
 * instantiates. The item tests call Managers and Gauge first (through Study), wait for the tray
 * filled from tp1111, and start the gauge before any item is used.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static StudyScene;

// Scene parts the study scenes share, built as the scenes and prefabs hold them (they are not written):
// the persistent managers, the time gauge with its pause menu, and the contents of the prefabs it makes.
static class StudyScene
{
    // The object at path under parent (made where missing), carrying the given components.
    public static GameObject Part(GameObject parent, string path, params Type[] types)
    {
        // Walks the path from the parent; a null or empty path leaves t at the parent itself, so
        // the components go on the parent.
        Transform t = parent.transform;
        // RemoveEmptyEntries lets a leading, trailing or doubled slash pass without making
        // nameless objects.
        foreach (string name in (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            Transform next = t.Find(name);
            // An existing child is reused, so "TextInput" and then "TextInput/Background" build
            // one TextInput with a Background under it.
            if (next == null) { next = new GameObject(name).transform; next.SetParent(t, false); }
            t = next;
        }
        foreach (Type type in types)
            if (t.gameObject.GetComponent(type) == null) t.gameObject.AddComponent(type);
        return t.gameObject;
    }

    // The template Resources.Load gives for Prefabs/name (the test dresses it as the prefab would be).
    public static GameObject Prefab(string name)
    {
        // The cast gives null when no resource exists at the path, and callers that dress the
        // result would then throw.
        return (GameObject)Resources.Load("Prefabs/" + name);
    }

    // A study scene entered from the chapter list: the persistent managers and the chosen book and chapter.
    public static void Managers(GameFixture game, string scene, string studyKind)
    {
        // A fresh game: no handler that an earlier test's objects left on the game's static events.
        foreach (Type type in typeof(ItemManager).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !type.ContainsGenericParameters && !f.IsInitOnly)
                    f.SetValue(null, null);
        // The login type is stored before the managers are created.
        PlayerPrefs.SetString("LOGIN_TYPE", "normal");
        game.Managers(scene);
        game.Root<ItemManager>();
        new GameObject("MP3Player", typeof(AudioSource)).AddComponent<MP3Player>();
        SoundManager.StoredAudioSource = new Hashtable();
        // The values a study scene reads on entry: product, chapter, mission number and study
        // kind.
        Hashtable values = ValueManager.getInstance.hashValue;
        values["goods_code"] = "P0001";
        values["chapter_code"] = "C0103";
        values["mission_seq"] = "0";
        values["study_kind"] = studyKind;
        // The alert, select and loading prefabs get the labels and layer that tests read, such as
        // AlertMsgLabel.
        Part(Prefab("AlertWindowController"), "AlertMsgLabel", typeof(UILabel), typeof(UILocalize));
        Part(Prefab("SelectWindowController"), "SelectMsgLabel", typeof(UILabel), typeof(UILocalize));
        Part(Prefab("LoadingIndicatorController").GetComponent<LoadingIndicatorController>().grayLayer, null, typeof(BoxCollider), typeof(UITexture));
    }

    // A click on a button whose receiver script picks its action by targetName.
    public static void Click<T>(string targetName) where T : MonoBehaviour
    {
        // The button object is named after its targetName, and T must declare a public targetName
        // field, which is set by reflection before OnClick is sent.
        T receiver = new GameObject(targetName).AddComponent<T>();
        typeof(T).GetField("targetName").SetValue(receiver, targetName);
        receiver.SendMessage("OnClick");
    }

    // The time gauge and pause menu on go (tagged as the scenes tag it), and the try-again panel,
    // item carrier and item button prefabs it makes.
    public static Study_TimeGauage_Manager Gauge(GameObject go)
    {
        // The tag is set before the gauge is added, since scenes find the gauge by this tag.
        go.tag = "Study_TimeGauageAndPause";
        Study_TimeGauage_Manager gauge = go.AddComponent<Study_TimeGauage_Manager>();
        Part(go, "TimeGauageObj/btnItem");
        Part(gauge.TimeGauage, null, typeof(UISprite));
        foreach (GameObject life in new[] { gauge.Life01, gauge.Life02, gauge.Life03 })
            Part(life, null, typeof(UISprite));
        Part(gauge.overLifeCount, "Sprite_Num", typeof(UISprite));
        Part(gauge.ButtonPause, null, typeof(BoxCollider));
        Part(gauge.ErrPopUpList, null, typeof(UIPopupList), typeof(BoxCollider));
        Part(gauge.ErrPopUpList, "Sprite", typeof(UISprite));
        Part(gauge.ErrPopUpList, "Label", typeof(UILabel));
        Part(gauge.ErrorReport, "BG", typeof(UISprite));
        Part(gauge.ErrorReport, "TextInput", typeof(BoxCollider), typeof(UIInput));
        Part(gauge.ErrorReport, "TextInput/Background", typeof(UISprite));
        Part(gauge.ErrorReport, "TextInput/UIPanel/Label", typeof(UILabel));
        Part(go, "ModeToggle", typeof(UIButton));
        // ButtonGameMode is assigned here rather than only dressed, so it points at the ModeToggle
        // child made on this line.
        gauge.ButtonGameMode = Part(go, "ModeToggle/ButtonGameMode", typeof(UISprite));
        foreach (GameObject label in new[] { gauge.LabelGameName, gauge.LabelChapterNumber, gauge.LabelChapterName })
            Part(label, null, typeof(UILabel));

        // The try-again panel, item carrier and item button prefab templates the gauge
        // instantiates, each tagged and dressed before any copy is made.
        GameObject tryAgain = Prefab("Study_TryAgain");
        tryAgain.tag = "Study_TryAgain";
        tryAgain.AddComponent<Study_TryAgain_Manager>();
        GameObject carrier = Prefab("GameItemCarrier");
        carrier.tag = "GameItemCarrier";
        Part(carrier.AddComponent<Gameitem_Setting>().itemBG, null, typeof(UISprite));
        // The button prefab's content is one level down, under its own MakeItemButton child, which
        // carries the click collider and the item event.
        GameObject button = Part(Prefab("MakeItemButton"), "MakeItemButton", typeof(BoxCollider), typeof(itemButtonEvent));
        foreach (string label in new[] { "ItemCount", "ItemSeq", "ItemEffect" })
            Part(button, label, typeof(UILabel));
        Part(button, "ItemImage", typeof(UISprite));
        Part(button, "NumBG", typeof(UISprite));
        return gauge;
    }
}

// Job 30: items in study. The time gauge of a study scene makes the item tray (Gameitem_Setting, tp1111: a life
// item x2, a time hold x1, black ink x0); the gauge's item button raises it; an item button spends one (tp1113).
public class Job30_ItemsTests
{
    static Study_TimeGauage_Manager Study(GameFixture game)
    {
        Managers(game, "Vocabulary", "voca");
        Study_TimeGauage_Manager gauge = Gauge(new GameObject("TimeGauge"));
        // One frame lets the gauge start; the wait then covers the tp1111 reply that fills the
        // tray.
        game.Frames(1);
        Assert.True(game.RunUntil(() => Items(gauge).Length > 0), "no item buttons");
        // The study starts its gauge as VocaWindowController does: 10 s a life.
        gauge.SendMessage("ReStartTimeGauage");
        Study_TimeGauage_Manager.fTotalTime = 10f;
        gauge.SendMessage("StartTimeGauage");
        return gauge;
    }

    static itemButtonEvent[] Items(Study_TimeGauage_Manager gauge)
    {
        return gauge.ItemCarrier.GetComponentsInChildren<itemButtonEvent>();
    }

    static string Count(Component item)
    {
        return item.transform.Find("ItemCount").GetComponent<UILabel>().text;
    }

    static float Fill(Study_TimeGauage_Manager gauge)
    {
        return gauge.TimeGauage.GetComponent<UISprite>().fillAmount;
    }

    static itemButtonEvent Use(GameFixture game, Study_TimeGauage_Manager gauge, string effect)
    {
        // First throws when no button shows this effect, for example once an item's last use has
        // removed its button.
        itemButtonEvent item = Items(gauge).First(i => i.transform.Find("ItemEffect").GetComponent<UILabel>().text == effect);
        item.SendMessage("OnClick");
        return item;
    }

    [Fact]
    public void Job30_Items_LifeItem_AddsALifeBeyondThreeAndCountsDown()
    {
        using var game = new GameFixture();
        Study_TimeGauage_Manager gauge = Study(game);
        // Only items with a count above zero get a button: the life item x2 and the time hold x1,
        // while black ink x0 has none.
        Assert.Equal(new[] { "2", "1" }, Items(gauge).Select(Count));
        Assert.Equal(new[] { "ico_sharp_heart_off", "ico_sharp_time_off" }, Items(gauge).Select(i => i.transform.Find("ItemImage").GetComponent<UISprite>().spriteName));
        // The tray background is 120 per button plus 37: two buttons give 2 * 120 + 37 = 277.
        Assert.Equal(2 * 120 + 37, gauge.ItemCarrier.GetComponent<Gameitem_Setting>().itemBG.GetComponent<UISprite>().width);

        Click<Study_Timegauage_EventReceiver>("btn_Item");
        Assert.True(Study_TimeGauage_Manager.isitemOnOff);
        itemButtonEvent life = Use(game, gauge, "ITM001");
        // The count falls only after the tp1113 reply, so it is awaited rather than read at once.
        Assert.True(game.RunUntil(() => Count(life) == "1"), "count not spent");
        Assert.True(gauge.overLifeCount.activeSelf);
        // The life item adds a fourth life, shown as one over the three with the num1 sprite; the
        // second use below shows num2.
        Assert.Equal("icon_educombo_num1", gauge.overLifeCount.transform.Find("Sprite_Num").GetComponent<UISprite>().spriteName);
        // Using an item lowers the tray that the item button raised.
        Assert.False(Study_TimeGauage_Manager.isitemOnOff);

        Use(game, gauge, "ITM001");
        // The second use spends the last life item, so its button is removed and the time hold
        // moves to x = 10.
        Assert.True(game.RunUntil(() => Items(gauge).Length == 1), "spent item not removed");
        Assert.Equal("icon_educombo_num2", gauge.overLifeCount.transform.Find("Sprite_Num").GetComponent<UISprite>().spriteName);
        Assert.Equal(10f, Items(gauge)[0].transform.parent.localPosition.x);
        Assert.Equal(2, ItemManager.iUseItemAmount);
        Assert.Equal(2, game.Server.Requests.Count(r => r == "/tp/interface/tp1113"));
    }

    [Fact]
    public void Job30_Items_TimeHold_StopsTheGaugeForThreeSeconds()
    {
        using var game = new GameFixture();
        Study_TimeGauage_Manager gauge = Study(game);
        game.Frames(30);
        // After 30 frames of a 10 s gauge, the fill has begun to fall from 1.
        Assert.InRange(Fill(gauge), 0.85f, 0.95f);

        Use(game, gauge, "ITM002");
        Assert.True(game.RunUntil(() => Items(gauge).Length == 1), "spent item not removed");
        // The hold is checked in two halves: the fill stays equal for 60 frames, then drops by
        // more than 0.05 over the next 60, so a hold that never ends, or ends at once, fails.
        float held = Fill(gauge);
        game.Frames(60);
        Assert.Equal(held, Fill(gauge));
        game.Frames(60);
        Assert.True(Fill(gauge) < held - 0.05f, "gauge did not go on after the hold");
    }

    [Fact]
    public void Job30_Items_RefusedUse_ShowsTheErrorAndKeepsCountAndLives()
    {
        // In this fixture scenario the server refuses the use, so the alert shows the system
        // failure key.
        using var game = new GameFixture("item_refused");
        Study_TimeGauage_Manager gauge = Study(game);

        itemButtonEvent life = Use(game, gauge, "ITM001");
        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "MAIN_EXCEP_MSG_SYSTEM_FAILURE"), "no error shown");
        // A refused use changes nothing: the count stays 2, the lives stay 3 and no extra life is
        // shown.
        Assert.Equal("2", Count(life));
        Assert.Equal(3, Study_TimeGauage_Manager.iLifeCount);
        Assert.False(gauge.overLifeCount.activeSelf);
    }

    [Fact]
    public void Job30_Items_NoItems_ShowsOneEmptySlot()
    {
        using var game = new GameFixture("items_none");
        Study_TimeGauage_Manager gauge = Study(game);

        itemButtonEvent slot = Items(gauge).Single();
        Assert.False(slot.transform.Find("ItemCount").gameObject.activeSelf);
        Assert.False(slot.transform.Find("ItemImage").gameObject.activeSelf);
        // The single empty slot follows the same sizing: 1 * 120 + 37 = 157.
        Assert.Equal(157, gauge.ItemCarrier.GetComponent<Gameitem_Setting>().itemBG.GetComponent<UISprite>().width);
        slot.SendMessage("OnClick");
        game.Frames(10);
        // A click on the empty slot sends no use request.
        Assert.DoesNotContain("/tp/interface/tp1113", game.Server.Requests);
    }

    [Fact]
    public void Job30_Items_BlackInkUsedOnThePlayer_CoversTheScreenUntilStopped()
    {
        using var game = new GameFixture();
        // Black ink is tested in the battle scene with the grammar study kind, not through the
        // gauge.
        Managers(game, "SentenceMakingBattle", "gram");
        GameObject inkPrefab = (GameObject)Resources.Load("Particles/Prefabs/_Item_Black_Ink");
        // The ink prefab is tagged so that its copies can be counted with FindGameObjectsWithTag.
        inkPrefab.tag = "ItemBlackInk";
        inkPrefab.AddComponent<BlackInkManager>();

        // One frame after use, exactly one ink object exists; StopItem then removes it within a
        // frame.
        ItemManager.UseItem(Item.ITEM_BLACK_INK, StudyType.All, false);
        game.Frames(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("ItemBlackInk"));

        ItemManager.StopItem(Item.ITEM_BLACK_INK);
        game.Frames(1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ItemBlackInk"));
    }
}
