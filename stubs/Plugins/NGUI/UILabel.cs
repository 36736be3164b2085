// Stand-in for NGUI's UILabel: keeps its text, font, font size, colour and outline effect; sizes itself by NGUIText's measure.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    UIFont mFont;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(value, 0); } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public int lineWidth { get { return width; } set { width = value; } }
    // The label draws the whole text; nothing is clipped away.
    public string processedText { get { return mText; } }
    public Vector2 relativeSize
    {
        get
        {
            UpdateNGUIText();
            Vector2 size = NGUIText.CalculatePrintedSize(mText);
            return mFontSize > 0 ? size / mFontSize : Vector2.zero;
        }
    }

    /// <summary>
    /// Only the font size reaches NGUIText here. NGUI's UILabel also hands over its font, style,
    /// spacing and region before measuring.
    /// </summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UpdateNGUIText();
        Vector2 size = NGUIText.CalculatePrintedSize(mText);
        width = Mathf.CeilToInt(size.x);
        height = Mathf.CeilToInt(size.y);
    }
}
