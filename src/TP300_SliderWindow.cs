/*
 * Slides panels with TweenPosition. Showing the detail window moves the root UI 1280 units left
 * and the detail window to the origin. Closing it either reverses the slide and destroys the
 * detail window when the tween ends, or, when the ValueManager flag is set, loads the library main
 * scene instead. The curriculum window is scaled in and toggled active.
 */
using UnityEngine;

/// <summary>
/// 図書館・クラスルーム窓拡大
/// </summary>
public class TP300_SliderWindow : MonoBehaviour {
    //詳細表示間隔
    public float sizeRatio = 2.0f;
    //詳細縮小具合
    public float sizeRatioDec = 0.2f;
    //窓の透過度変更にかかる時間
    public float fadeInOutTime = 0.15f;
    //窓の拡大縮小にかかる時間
    public float showAlertWindowTime = 0.1f;
    //テクスチャ
    private UITexture texture;
    public GameObject detailWindow;
    public GameObject categoryWindow;
    public GameObject curriculumWindow;

    public GameObject rootWindow;

    void FadeIn(GameObject Window)
    {
        // Starting at 1% scale lets TweenScale grow the window to full size over
        // showAlertWindowTime.
        Window.transform.localScale = 0.01f * Vector3.one;
        TweenScale.Begin(Window, showAlertWindowTime, Vector3.one);
    }
    void FadeOut(GameObject grayLayer)
    {
    }

    //詳細窓を表示
    void ShowDetailWindow()
    {
        // All four fields are overwritten by tag lookups on every call. A tag with no matching
        // object leaves its field null.
        rootWindow = GameObject.FindGameObjectWithTag("UIRoot");
        categoryWindow = GameObject.FindGameObjectWithTag("UIRootCategory");
        curriculumWindow = GameObject.FindGameObjectWithTag("UIRootCurriculum");
        detailWindow = GameObject.FindGameObjectWithTag("UIRootDetail");
        SliderWindow(detailWindow);
    }

    void SliderWindow(GameObject Window)
    {
        // The root is only moved when a tagged root was found.
        if (rootWindow != null)
        { TweenPosition.Begin(rootWindow, showAlertWindowTime, new Vector3(-1280, 0, 0)); }
        var pos = TweenPosition.Begin(Window, showAlertWindowTime, new Vector3(0, 0, -0.2f));
        // The tween calls OnFinishShow by name on this object, and that method is empty.
        pos.eventReceiver = this.gameObject;
        pos.callWhenFinished = "OnFinishShow";

    }
    void OnFinishShow()
    {
    }
    //詳細窓を非表示
    void DestroyDetailWindow()
    {
        SliderWindowDestroy(detailWindow);
    }

    void SliderWindowDestroy(GameObject Window)
    {
        // 生徒ならば、メイン画面へ.
        bool bIsStudent = false;
        // The flag is read only when a ValueManager instance exists. Otherwise the code takes the
        // slide-out branch.
        if (ValueManager.getInstance != null)
        {
            bIsStudent = ValueManager.getInstance.isMissionToBookDetail;
        }
        if (bIsStudent == true)
        {
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
                // The flag is cleared after the scene load is requested, so a later close slides
                // out normally.
                if (ValueManager.getInstance != null)
                {
                    ValueManager.getInstance.isMissionToBookDetail = false;
                }
            }
        }
        else
        {
            // The root returns to the origin while the window slides 1280 units right. OnFinish
            // then runs by name.
            TweenPosition.Begin(rootWindow, showAlertWindowTime, new Vector3(0, 0, 0));
            var pos = TweenPosition.Begin(Window, showAlertWindowTime, new Vector3(1280, 0, -0.3f));
            pos.eventReceiver = this.gameObject;
            pos.callWhenFinished = "OnFinish";
        }
    }

    //スライド終了後、画像を解放して詳細窓を破棄
    void OnFinish()
    {
        // The book texture is told to unload only when that object exists. The detail window is
        // destroyed either way.
        if (GameObject.Find("LeftObject/TP300_Books") != null)
        {
            GameObject.Find("LeftObject/TP300_Books/Texture").SendMessage("UnloadImage");
        }
        Destroy(detailWindow);
    }

    void DestroyCurriculumWindow()
    {
        FadeOut(curriculumWindow);
        // FadeOut does nothing, so closing only deactivates the window.
        curriculumWindow.SetActive(false);
    }

    void ShowCurriculumWindow()
    {
        // The scale is reset before activation, so the window appears growing from 1%.
        FadeIn(curriculumWindow);
        curriculumWindow.SetActive(true);
    }
}
