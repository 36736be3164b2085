// Stand-in for FingerGestures' recognizer components: nothing here reads touches; RaiseEvent hands a gesture on as the recognizer's message.
using UnityEngine;

public abstract class GestureRecognizer<T> : MonoBehaviour where T : Gesture
{
    public string EventMessageName;

    protected GestureRecognizer(string eventMessageName)
    {
        EventMessageName = eventMessageName;
    }

    // Sends the message to the recognizer's object and to the selected object, if any; a disabled recognizer recognizes nothing.
    public bool RaiseEvent(T gesture)
    {
        if (!isActiveAndEnabled) return false;
        gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        if (gesture.Selection != null && gesture.Selection != gameObject)
            gesture.Selection.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public class TapRecognizer : GestureRecognizer<TapGesture>
{
    public int RequiredTaps = 1;
    public float MaxDelayBetweenTaps = 0.25f;

    public TapRecognizer() : base("OnTap") { }
}

public class LongPressRecognizer : GestureRecognizer<LongPressGesture>
{
    public float Duration = 1f;

    public LongPressRecognizer() : base("OnLongPress") { }
}

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
    public SwipeRecognizer() : base("OnSwipe") { }
}

public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
    public PinchRecognizer() : base("OnPinch") { }
}

public class DragRecognizer : GestureRecognizer<DragGesture>
{
    public DragRecognizer() : base("OnDrag") { }
}

public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;
}
