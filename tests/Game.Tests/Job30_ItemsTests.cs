using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Scene parts the study scenes share, built as the scenes and prefabs hold them (they are not written):
// the persistent managers, the time gauge with its pause menu, and the contents of the prefabs it makes.
static class StudyScene
{
    // The object at path under parent (made where missing), carrying the given components.
    public static GameObject Part(GameObject parent, string path, params Type[] types)
    {
        Transform t = parent.transform;
        foreach (string name in (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            Transform next = t.Find(name);
            if (next == null) { next = new GameObject(name).transform; next.SetParent(t, false); }
            t = next;
        }
        foreach (Type type in types)
            if (t.gameObject.GetComponent(type) == null) t.gameObject.AddComponent(type);
        return t.gameObject;
    }

    public static GameObject Prefab(string name)
    {
        return (GameObject)Resources.Load("Prefabs/" + name);
    }

    // A study scene entered from the chapter list: the persistent managers and the chosen book and chapter.
    public static void Managers(GameFixture game, string scene, string studyKind)
    {
        PlayerPrefs.SetString("LOGIN_TYPE", "normal");
        game.LoadScene(scene);
        game.Root<SoundManager>();
        game.Root<ValueManager>();
        game.Root<SceneManager>();
        game.Root<PopupManager>();
        game.Root<LoadingManager>();
        game.Root<ItemManager>();
        new GameObject("MP3Player", typeof(AudioSource)).AddComponent<MP3Player>();
        SoundManager.StoredAudioSource = new Hashtable();
        Hashtable values = ValueManager.getInstance.hashValue;
        values["goods_code"] = "P0001";
        values["chapter_code"] = "C0103";
        values["mission_seq"] = "0";
        values["study_kind"] = studyKind;
        Part(Prefab("AlertWindowController"), "AlertMsgLabel", typeof(UILabel), typeof(UILocalize));
        Part(Prefab("SelectWindowController"), "SelectMsgLabel", typeof(UILabel), typeof(UILocalize));
        Part(Prefab("LoadingIndicatorController").GetComponent<LoadingIndicatorController>().grayLayer, null, typeof(BoxCollider), typeof(UITexture));
    }

    // A click on a button whose receiver script picks its action by targetName.
    public static void Click<T>(string targetName) where T : MonoBehaviour
    {
        T receiver = new GameObject(targetName).AddComponent<T>();
        typeof(T).GetField("targetName").SetValue(receiver, targetName);
        receiver.SendMessage("OnClick");
    }

    // The time gauge and pause menu on go (tagged as the scenes tag it), and the try-again panel,
    // item carrier and item button prefabs it makes.
    public static Study_TimeGauage_Manager Gauge(GameObject go)
    {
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
        gauge.ButtonGameMode = Part(go, "ModeToggle/ButtonGameMode", typeof(UISprite));
        foreach (GameObject label in new[] { gauge.LabelGameName, gauge.LabelChapterNumber, gauge.LabelChapterName })
            Part(label, null, typeof(UILabel));

        GameObject tryAgain = Prefab("Study_TryAgain");
        tryAgain.tag = "Study_TryAgain";
        GameObject carrier = Prefab("GameItemCarrier");
        carrier.tag = "GameItemCarrier";
        Part(carrier.AddComponent<Gameitem_Setting>().itemBG, null, typeof(UISprite));
        GameObject button = Part(Prefab("MakeItemButton"), "MakeItemButton", typeof(BoxCollider), typeof(itemButtonEvent));
        foreach (string label in new[] { "ItemCount", "ItemSeq", "ItemEffect" })
            Part(button, label, typeof(UILabel));
        Part(button, "ItemImage", typeof(UISprite));
        Part(button, "NumBG", typeof(UISprite));
        return gauge;
    }
}

// Job 30: items in study.
public class Job30_ItemsTests
{
}
