using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

// One test's world: a reset engine, a fresh data folder, and the server stand-in on a free port.
// The built-in replies are used; a case folder tests/Game.Tests/replies/<case>/ overrides the replies it holds.
public sealed class GameFixture : IDisposable
{
    public readonly GameServer Server;
    public readonly string DataPath;
    readonly string repliesPath;

    public GameFixture(string repliesCase = null)
    {
        EngineHost.Reset();
        Localization.language = null;
        DataPath = Temp("data");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);

        repliesPath = Temp("replies");
        CopyInto(Path.Combine(AppContext.BaseDirectory, "replies"), repliesPath);
        if (repliesCase != null)
            CopyInto(Path.Combine(SourceFolder(), "replies", repliesCase), repliesPath);

        Server = new GameServer(repliesPath);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Start());
    }

    // Loads a scene as the game does (roots not kept are destroyed); call before making the scene's roots.
    public void LoadScene(string name)
    {
        Application.LoadLevel(name);
        EngineHost.RunFrame();
    }

    // Loads a scene and makes the persistent managers most scenes start with.
    public void Managers(string scene)
    {
        LoadScene(scene);
        Root<SoundManager>();
        Root<ValueManager>();
        Root<SceneManager>();
        Root<PopupManager>();
        Root<LoadingManager>();
    }

    // A root object named after T (or the given name) carrying T; Awake runs now, Start on the next frame.
    public T Root<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    public void Frames(int n)
    {
        EngineHost.RunFrames(n);
    }

    // Runs frames, giving the server time to answer, until the condition holds or maxFrames have run.
    public bool RunUntil(Func<bool> condition, int maxFrames = 300)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            EngineHost.RunFrame();
            Thread.Sleep(5);
        }
        return condition();
    }

    // How many times the game asked the server for interface id (e.g. "tp1090").
    public int Requests(string id)
    {
        return Server.Requests.Count(r => r == "/tp/interface/" + id);
    }

    // Replaces the server's reply named id (e.g. "tp1090") for the rest of the test.
    public void Reply(string id, string json)
    {
        File.WriteAllText(Path.Combine(Server.RepliesFolder, id + ".json"), json);
    }

    // A new object named name under parent (a root when null) carrying parts.
    public static GameObject Obj(string name, GameObject parent, params Type[] parts)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type part in parts) go.AddComponent(part);
        return go;
    }

    // A root label the popups look up by name (their prefabs are not written).
    public static UILabel NamedLabel(string name)
    {
        GameObject go = new GameObject(name);
        UILabel label = go.AddComponent<UILabel>();
        go.AddComponent<UILocalize>();
        return label;
    }

    // The alert and select popups' message labels.
    public static void PopupLabels()
    {
        foreach (string name in new[] { "AlertMsgLabel", "SelectMsgLabel" })
            NamedLabel(name);
    }

    // A click on a new button whose receiver T picks its action by targetName; the button goes afterwards.
    public static void Click<T>(string targetName) where T : MonoBehaviour
    {
        GameObject button = new GameObject(targetName);
        typeof(T).GetField("targetName").SetValue(button.AddComponent<T>(), targetName);
        button.SendMessage("OnClick");
        UnityEngine.Object.Destroy(button);
    }

    public static int Count<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Length;

    public static string[] Labels()
    {
        return (UnityEngine.Object.FindObjectsOfType<UILabel>())
            .Where(l => l.gameObject.activeInHierarchy && !string.IsNullOrEmpty(l.text))
            .Select(l => l.text).ToArray();
    }

    public static string Label(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        Server.Stop();
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
        try { Directory.Delete(DataPath, true); Directory.Delete(repliesPath, true); } catch (IOException) { }
    }

    static string Temp(string what)
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + what + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    static void CopyInto(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
    }

    public static string SourceFolder([CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(file);
    }
}
