/*
 * On start, tweens the grey layer's alpha over 0.3 seconds; DestroyRoot removes this whole object.
 */
using UnityEngine;

public class SceneFadeManager : MonoBehaviour
{
    public UITexture grayLayer;

    void Start()
    {
        TweenAlpha.Begin(grayLayer.gameObject, 0.3f, 1, 0);
    }

    void DestroyRoot()
    {
        Destroy(this.gameObject);
    }
}
