/*
 * Loads scenes through one persistent instance that getInstance returns. Every load hides the
 * navigation UI and logs the scene name to Google Analytics. The one-argument LoadScene starts an
 * async load at once. The two-argument overloads spawn the fade prefab and, after 0.3 seconds,
 * replace the scene or add to it.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
    private static SceneManager instance = null;

    private string nextScene;

    void Awake() 
    {
        if(instance != null && instance != this)
        {
            // Only the duplicate component is removed; its game object stays.
            Destroy(this);
            return;
        }
        instance = this;

        // The component's game object then survives scene changes.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
    }

    public static SceneManager getInstance()
    {
        return instance;
    }

    public void LoadScene(string sceneToLoad)
    {
        Debug.Log("LOG0 : sm 39");
        DisableSystemUI.DisableNavUI();

        SystemSetting.loadedLevelName = "";
        GoogleAnalytics.LogScreen(sceneToLoad);
        Application.LoadLevelAsync(sceneToLoad);
    }

    public void LoadScene(string sceneToLoad, bool isLoading)
    {
        Debug.Log("LOG0 : todo 47");
        DisableSystemUI.DisableNavUI();

        // Both coroutines read nextScene only after their wait, so a second call within 0.3
        // seconds makes any pending load use the newer name.
        nextScene = sceneToLoad;
        Instantiate(Resources.Load("Prefabs/SceneFadeInOut"));
        StartCoroutine("viewScene");
    }

    public void LoadSceneAdd(string sceneToLoad, bool isLoading)
    {
        Debug.Log("LOG0 : todo 58");
        DisableSystemUI.DisableNavUI();

        nextScene = sceneToLoad;
        Instantiate(Resources.Load("Prefabs/SceneFadeInOut"));
        // The additive load keeps the current scene's objects and adds the new scene's objects
        // alongside them.
        StartCoroutine("addScene");
    }

    IEnumerator viewScene()
    {
        yield return new WaitForSeconds(0.3f);
        SystemSetting.loadedLevelName = "";
        GoogleAnalytics.LogScreen(nextScene);
        Application.LoadLevel(nextScene);
    }

    IEnumerator addScene()
    {
        yield return new WaitForSeconds(0.3f);
        SystemSetting.loadedLevelName = "";
        GoogleAnalytics.LogScreen(nextScene);
        Application.LoadLevelAdditive(nextScene);
    }
}
