// The start: plays Unity's part. Brings up the server stand-in, builds each scene's root objects from one table, runs frames and reads a player's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
    // Persistent managers, made once with the first scene; they keep themselves across loads.
    static readonly string[] Managers =
    {
        "SoundManager", "ValueManager", "ValueManagerBattle", "SceneManager", "NetworkCheck",
        "BattleSocketManager+Perform", "ItemManager", "PopupManager", "LoadingManager", "SystemSetting",
    };

    // Scene name (the Description of each Scene member) to its root objects, one per entry:
    // "Script" makes a root named after the script; "Name=Script" a root of another name, as the code Finds it;
    // "A+B" puts two scripts on one root; " field:Type" adds a component to the object of that field.
    static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        ["Login"] = new[] { "Login", "LoginButton goEmailInput:UIInput goPasswordInput:UIInput checkboxState:UIToggle CapsLockLabel:UILabel" },
        ["TodoCheck"] = new[] { "TodoCheck" },
        ["Main"] = new[] { "Main", "UIRootMenuList", "TypeManager" },
        ["StudyManager"] = new[] { "StudyManager" },
        ["SentenceMakingBasic"] = new[] { "SentenceMK_LM=Sentence_LM_Setting", "ComboManager", "MP3Player=MP3Player+UnityEngine.AudioSource" },
        ["SentenceMakingBasicTutorial"] = new[] { "SentenceMK_LM=Sentence_LM_Tutorial", "ComboManager", "TutorialManagerController" },
        ["SentenceMakingExpert"] = new[] { "SentenceMaking", "SentenceManager", "DiceController", "ComboManager", "MP3Player=MP3Player+UnityEngine.AudioSource" },
        ["SentenceMakingBattle"] = new[] { "SentenceMaking=SentenceMakingBattle", "SentenceManager=NewSentenceBattleManager", "DiceController" },
        ["SentenceMakingTutorial"] = new[] { "SentenceMakingTutorial", "SentenceManager", "DiceController", "Btn_next=SM_Tutorial_Event", "TutorialManagerController" },
        ["Vocabulary"] = new[] { "VocaCube=VocaWindowController", "ComboManager", "MP3Player=MP3Player+UnityEngine.AudioSource", "TutorialManager=TutorialManagerController" },
        ["VocabularyTutorial"] = new[] { "VocaTutorial=VocaTutorialController" },
        ["VocaMission"] = new[] { "VocaCube=VocaMissionController", "ComboManager", "MP3Player=MP3Player+UnityEngine.AudioSource" },
        ["Speaking"] = new[] { "MP3Player=MP3Player+UnityEngine.AudioSource", "UIRoot=TP_Speaking", "UIRootPanel=TP_Speaking_Tutorial", "PopupWindow=TP_Speaking_Result", "TutorialManager=TutorialManagerController" },
        ["Message"] = new[] { "MessageWindowController" },
        ["MyFriendList"] = new[] { "MyFriend=MyFriendController" },
        ["Ranking"] = new[] { "WeekRankingController" },
        ["ShopGateway"] = new[] { "ShopGatewayController" },
        ["ShopDetail"] = new[] { "ShopDetail=ShopDetailController" },
        ["Mission"] = new[] { "MissionMultiscreen" },
        ["MissionList"] = new[] { "MissionListController" },
        ["MissionChapterList"] = new[] { "UIRoot=MissionChapterList" },
        ["MyOptionSetting"] = new[] { "btnMySettingEvent" },
        ["Library"] = new[] { "TP300_BookMain" },
        ["ChapterList"] = new[] { "TP406_ChapterList+TP406_ChapterListMovie" },
        ["ChapterClear"] = new[] { "UIRootChapterClear=TP407_ChapterClear RankingList:BattleRanking" },
        ["ServiceClear"] = new[] { "UIRootEducationClear=TP408_EducationClear RankingList:BattleRanking" },
        ["BattleLobby"] = new[] { "BattleLobby" },
        ["VocaBattle"] = new[] { "VocaBattleRoot=VocaBattleManager", "ComboManager" },
        ["Listening"] = new[] { "ListeningRoot=ListeningManager+ListeningWordMakeManager+ListeningSequenceSetting+ListeningSoundPlay+ListeningStarManager", "TOP_SPRITE_01=UISprite", "LISTENING_BLANK_PARENT=UIWidget", "MP3Player=MP3Player+UnityEngine.AudioSource" },
        ["ListeningTutorial"] = new[] { "Root=ListeningTutoManager" },
        ["Dictation"] = new[] { "Dict_sound_progress", "ComboManager", "MP3Player=MP3Player+UnityEngine.AudioSource" },
        ["Dictation_tutorial"] = new[] { "DictTuto_Main_Setting", "ComboManager" },
        ["SpeedVoca"] = new[] { "SpeedVocaRoot=SpeedVocaManager+SpeedVocaRound1+SpeedVocaRound2+SpeedVocaRound3 TimeGauge:Study_TimeGauage_Manager TopLabel:UILabel BombAnimation:SpeedVocaBombAnimationSetting WordCount:SpeedVocaWordCountGroupManager SelectView:SpeedVocaSelectButtonSetting" },
        ["SpeedVocaTutorial"] = new[] { "SpeedVocaRoot=SpeedVocaScreenSetting+SpeedVocaTutorial+SpeedVocaRound_tuto1+SpeedVocaRound_tuto2 TopLabel:UILabel BombAnimation:SpeedVocaTutorialBomb WordCount:SpeedVocaWordCountGroupManager SelectView:SpeedVocaSelectButtonSettingTuto" },
    };

    const int FramesBetweenCommands = 10;
    static bool managersMade;

    static int Main()
    {
        GameServer server = null;
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            server = new GameServer();
            url = server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        }
        Console.WriteLine("server: " + url);

        EngineHost.SceneLoaded += BuildScene;
        Application.LoadLevel("Login");
        Frames(30);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line == "quit")
                break;
            Command(line);
            Frames(FramesBetweenCommands);
            if (EngineHost.QuitRequested)
                break;
        }
        server?.Stop();
        return 0;
    }

    static void Command(string line)
    {
        string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string path = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "click":
                GameObject target = GameObject.Find(path);
                if (target == null) Console.WriteLine("no object " + path);
                else target.SendMessage("OnClick");
                break;
            case "type":
                GameObject field = GameObject.Find(path);
                UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                if (input == null) Console.WriteLine("no input " + path);
                else input.value = parts.Length > 2 ? parts[2] : "";
                break;
            case "show":
                Console.WriteLine("scene: " + Application.loadedLevelName);
                foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
                    if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
                        Console.WriteLine("  " + PathOf(label.transform) + ": " + label.text);
                break;
            case "frames":
                Frames(int.TryParse(path, out int n) ? n : 1);
                break;
            default:
                Console.WriteLine("commands: click PATH | type PATH TEXT | show | frames N | quit");
                break;
        }
    }

    // Frames run at the game's pace (1/30 s each), so replies from the server arrive as they would.
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineHost.RunFrame();
            Thread.Sleep(33);
        }
    }

    static void BuildScene(string scene)
    {
        if (!managersMade)
        {
            managersMade = true;
            foreach (string entry in Managers)
                MakeRoot(entry);
        }
        if (Scenes.TryGetValue(scene, out string[] roots))
            foreach (string entry in roots)
                MakeRoot(entry);
        else
            Console.WriteLine("no roots for scene " + scene);
    }

    static void MakeRoot(string entry)
    {
        string[] words = entry.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string[] nameAndScripts = words[0].Split('=');
        string[] scripts = nameAndScripts[nameAndScripts.Length - 1].Split('+');
        GameObject root = new GameObject(nameAndScripts[0].Split('+')[0]);
        foreach (string script in scripts)
        {
            Type type = FindType(script);
            if (type == null) { Console.WriteLine("no script " + script); continue; }
            Component made = root.AddComponent(type);
            foreach (string spec in words.Skip(1))
            {
                string[] fieldAndType = spec.Split(':');
                var member = type.GetField(fieldAndType[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                object value = member?.GetValue(made);
                GameObject holder = value as GameObject ?? (value as Component)?.gameObject;
                Type part = FindType(fieldAndType[1]);
                if (holder != null && part != null)
                    holder.AddComponent(part);
            }
        }
    }

    static Type FindType(string name)
    {
        foreach (var assembly in new[] { typeof(Login).Assembly, typeof(GameObject).Assembly })
        {
            Type type = assembly.GetType(name);
            if (type != null) return type;
        }
        return null;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
