// Stand-in for NGUI's UIFont: a font reference holding a dynamic font, a material, or the font that replaces it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    Font mDynamicFont;
    Material mMaterial;
    UIFont mReplacement;

    public Font dynamicFont { get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; } set { if (mReplacement != null) mReplacement.dynamicFont = value; else mDynamicFont = value; } }
    public Material material { get { return mReplacement != null ? mReplacement.material : mMaterial; } set { if (mReplacement != null) mReplacement.material = value; else mMaterial = value; } }
    public UIFont replacement { get { return mReplacement; } set { mReplacement = value == this ? null : value; } }
}
