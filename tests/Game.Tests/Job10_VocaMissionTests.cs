/*
 * Drives the VocaMission scene built by VocaScene.Start with mission_seq 7, answering as a player
 * who knows the word until the word is saved with tp4026. Play loops over Choice, which reads the
 * controller's answer label and the visible answer buttons to pick the next letter or the O or X
 * answer; Saved ends the loop. The tests then check the step result scores, the camera zoom and
 * the alert path when the save is refused.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 10: the VocaMission scene (StudyManager loads it when mission_seq > 0): the cube controller loads the
// mission's words (tp4004) on waking, starts at the first word not yet passed, runs the spelling stages and the
// random quiz rounds until five stars, then saves the word (tp4026) and shows the step result.
public class Job10_VocaMissionTests
{
    static VocaMissionController Scene(GameFixture game)
    {
        VocaScene.Start(game, "VocaMission", "7");
        return GameObject.Find("VocaCube").GetComponent<VocaMissionController>();
    }

    // Answers as a player who knows the word: the next letter, or O when the shown pairing is true.
    static void Play(GameFixture game, VocaMissionController mission, string word, string meaning)
    {
        // At most 100 clicks; the loop stops once tp4026 has been sent, or when no choice appears
        // within 600.
        for (int i = 0; i < 100 && !Saved(game); i++)
        {
            GameObject button = null;
            // The wait's result is not checked: a null button after it means the save came or
            // nothing was offered, and the loop ends.
            game.RunUntil(() => (button = Choice(mission, word, meaning)) != null || Saved(game), 600);
            if (button == null) break;
            button.SendMessage("OnClick");
            game.Frames(2);
        }
    }

    static bool Saved(GameFixture game)
    {
        return game.Server.Requests.Contains("/tp/interface/tp4026");
    }

    static GameObject Choice(VocaMissionController mission, string word, string meaning)
    {
        // Only active buttons with their collider on can be chosen.
        var buttons = Enumerable.Range(1, 3).Select(i => GameObject.Find("Answer_Panel/AnswerBtn0" + i))
            .Where(b => b != null && b.GetComponent<Collider>().enabled).ToList();
        GameObject Showing(string text) => buttons.FirstOrDefault(b => b.transform.Find("Label").GetComponent<UILabel>().text == text);
        string shown = mission.Spell_Answer_Label.text;
        // A button showing O marks a quiz round: O is picked when the shown text equals the word
        // or its meaning, and X otherwise.
        if (Showing("O") != null)
            return Showing(shown == word || shown == meaning ? "O" : "X");
        // In a spelling round the next letter is picked; for dog with d shown, the button showing
        // o is clicked. When the word is complete, nothing is chosen.
        return shown.Length < word.Length ? Showing(word[shown.Length].ToString()) : null;
    }

    [Fact]
    public void Job10_VocaMission_StartsAtUnpassedWord_FiveStarsSavesAndShowsStepResult()
    {
        using var game = new GameFixture();
        VocaMissionController mission = Scene(game);

        // The first step shows the second word's meaning, so the mission starts at that word
        // rather than at cat.
        Assert.True(game.RunUntil(() => GameObject.Find("03Study") != null, 600), "the first study step did not open");
        Assert.Equal("개", GameFixture.Label("03Study/Description"));
        Assert.Equal("cat", VocaScene.Cube(mission, "0Cube/ScaleObject/Label"));
        Assert.All(Enumerable.Range(0, 9), i => Assert.True(mission.transform.Find(i + "Cube").gameObject.activeSelf));
        game.Frames(10);
        Vector3 zoom = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
        // The float parts of the camera's position are compared exactly after ten frames of zoom.
        Assert.Equal((-0.52f, 0.5f, -1.07f), (zoom.x, zoom.y, zoom.z));

        Play(game, mission, "dog", "개");

        Assert.True(game.RunUntil(() => GameObject.Find("StepClear(Clone)") != null), "no step result shown");
        Assert.Equal("100", GameScore_Multiscreen.ht_Score_Setting["score"]);
        Assert.Equal("5", GameScore_Multiscreen.ht_Score_Setting["starcount"]);
    }

    [Fact]
    public void Job10_VocaMission_WordWithTheFirstTwoLettersAlike_PlayedToItsResult()
    {
        using var game = new GameFixture();
        string words = File.ReadAllText(Path.Combine(game.Server.RepliesFolder, "tp4004.json"));
        // Changing dog to eel keeps its meaning, so Play still knows the O answers.
        game.Reply("tp4004", words.Replace("\"dog\"", "\"eel\""));
        VocaMissionController mission = Scene(game);

        Play(game, mission, "eel", "개");

        Assert.True(game.RunUntil(() => GameObject.Find("StepClear(Clone)") != null), "no step result shown");
        Assert.Equal("5", GameScore_Multiscreen.ht_Score_Setting["starcount"]);
    }

    [Fact]
    public void Job10_VocaMission_TimeRunsOut_SavesTheWordAsItStandsAndShowsItsResult()
    {
        using var game = new GameFixture();
        Scene(game);

        // Without any clicks, the time runs out within 1500 and the word is saved with a score of
        // 0.
        Assert.True(game.RunUntil(() => Saved(game), 1500), "nothing saved when the time ran out");

        Assert.True(game.RunUntil(() => GameObject.Find("StepClear(Clone)") != null), "no step result shown");
        Assert.Equal("0", GameScore_Multiscreen.ht_Score_Setting["score"]);
    }

    [Fact]
    public void Job10_VocaMission_SaveRefused_AlertLeadsBackToMissions()
    {
        using var game = new GameFixture("mission_save_refused");
        VocaMissionController mission = Scene(game);
        GameObject ok = VocaScene.Alert();

        Play(game, mission, "dog", "개");

        Assert.True(game.RunUntil(() => GameFixture.Label("AlertMsgLabel") == "COM_MSG_SYSTEM_FAILURE"), "no failure shown");
        ok.SendMessage("OnClick");
        Assert.True(game.RunUntil(() => Application.loadedLevelName == "Mission"), "Mission did not load");
        // With the save refused, the alert leads to the Mission scene and no step result is made.
        Assert.Null(GameObject.Find("StepClear(Clone)"));
    }
}
