using System;
using UnityEngine;
using Xunit;

// Job 7: the StudyManager scene's root script sends the player on to the study scene of the chosen
// chapter's study kind (ValueManager's study_kind), as the chapter list leaves it.
public class Job07_StudyManagerTests
{
    // A chapter's button calls CommonFunction.SentenceSelectClick; the StudyManager scene's root is made as the host makes it.
    static string Dispatch(GameFixture game, string kind, string missionSeq = "0")
    {
        Job05_LibraryTests.Managers(game, "ChapterList");
        ValueManager.getInstance.hashValue["study_kind"] = kind;
        ValueManager.getInstance.hashValue["mission_seq"] = missionSeq;
        Action<string> build = scene => { if (scene == "StudyManager") new GameObject("StudyManager").AddComponent<StudyManager>(); };
        EngineHost.SceneLoaded += build;
        try
        {
            CommonFunction.SentenceSelectClick();
            Assert.True(game.RunUntil(() => Application.loadedLevelName == "StudyManager", 30));
            game.RunUntil(() => Application.loadedLevelName != "StudyManager", 60);
        }
        finally { EngineHost.SceneLoaded -= build; }
        return Application.loadedLevelName;
    }

    [Fact]
    public void Job07_StudyManager_EachStudyKindOpensItsScene()
    {
        using var game = new GameFixture();
        PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", "Y");
        PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", "Y");
        foreach (var (kind, missionSeq, scene) in new[] { ("voca", "0", "Vocabulary"), ("voca", "3", "VocaMission"),
            ("gram", "2", "SentenceMakingBasic"), ("lc", "0", "Listening"), ("mov", "0", "StudyManager") })
            Assert.Equal(scene, Dispatch(game, kind, missionSeq));
    }
}
