// Stand-in for NGUI's Localization and UILocalize: no localization asset is loaded, so a key localizes to itself; the language is kept.
using UnityEngine;

public static class Localization
{
    public delegate byte[] LoadFunction(string path);

    public static LoadFunction loadFunction;
    static string mLanguage;

    public static string language
    {
        get { return mLanguage ?? PlayerPrefs.GetString("Language", "English"); }
        set { mLanguage = value; }
    }

    public static string Get(string key, bool warnIfMissing = false) { return key; }

    public static string Localize(string key) { return Get(key); }
}

public class UILocalize : MonoBehaviour
{
    public string key;
    bool mStarted;

    // Sets the text of the label on this object.
    public string value
    {
        set
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = value;
        }
    }

    void OnEnable() { if (mStarted) OnLocalize(); }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null) key = label.text;
        }
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
