// Stand-in for NGUI's UIAtlas: a named set of sprite sizes, or a pointer to the atlas that replaces it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    UIAtlas mReplacement;

    public UIAtlas replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }

    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        return spriteList.Find(s => s.name == name);
    }
}
