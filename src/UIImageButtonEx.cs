/*
 * Switches a UISprite between normal, hover, pressed and disabled images and makes it
 * pixel-perfect after each change. When enabledChangeStatus is set, each press toggles an internal
 * enabled flag and the release redraws the normal or disabled image. Otherwise a press shows the
 * pressed image and hover switches between the hover and normal images.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Image Button Ex")]
public class UIImageButtonEx : MonoBehaviour
{
    public bool enabledChangeStatus = true;
    bool isEnabled = true;
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    void Awake()
    {
        if (target == null)
        {
            // With no target assigned, the first UISprite on this object or its children is used.
            target = GetComponentInChildren<UISprite>();
        }
    }

    void OnEnable() { UpdateImage(); }

    void UpdateImage()
    {
        if (target != null)
        {
            if (isEnabled)
            {
                // While enabled, the hover image shows if the pointer is over this object at that
                // moment.
                target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
            }
            else
            {
                target.spriteName = disabledSprite;
            }
            
            target.MakePixelPerfect();
        }
    }

    void OnHover(bool isOver)
    {
        if (target != null)
        {
            if (enabledChangeStatus)
            {
                string name = (isEnabled) ? normalSprite : disabledSprite;
                target.spriteName = name;
            }
            else
            {
                target.spriteName = isOver ? hoverSprite : normalSprite;
            }

            target.MakePixelPerfect();
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            if (enabledChangeStatus)
            {
                // A press flips the flag, for example from enabled to disabled, and the release
                // then calls UpdateImage, which draws the disabled image.
                if (isEnabled == true) isEnabled = false;
                else isEnabled = true;
            }
            else
            {
                target.spriteName = pressedSprite;
            }
            target.MakePixelPerfect();
        }
        else UpdateImage();
    }
}
