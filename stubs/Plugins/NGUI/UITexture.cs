// Stand-in for NGUI's UITexture: a widget that shows a texture.
using UnityEngine;

public class UITexture : UIWidget
{
    Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}
