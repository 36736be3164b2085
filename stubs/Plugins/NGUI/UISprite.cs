// Stand-in for NGUI's UISprite and UISpriteData: a widget showing a named sprite of an atlas, with a fill amount.
using UnityEngine;

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;
    UIAtlas mAtlas;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = GetAtlasSprite();
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}
