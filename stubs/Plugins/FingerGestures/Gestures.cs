// Stand-in for FingerGestures' gesture data: what a recognizer hands to OnTap, OnSwipe, OnPinch, OnLongPress and OnDrag.
using UnityEngine;

public static class FingerGestures
{
    [System.Flags]
    public enum SwipeDirection
    {
        Right = 1 << 0,
        Left = 1 << 1,
        Up = 1 << 2,
        Down = 1 << 3,
        UpLeft = 1 << 4,
        UpRight = 1 << 5,
        DownRight = 1 << 6,
        DownLeft = 1 << 7,
    }
}

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public abstract class Gesture
{
    public Vector2 Position { get; set; }
    public Vector2 StartPosition { get; set; }
    public GameObject Selection { get; set; }
    public GameObject StartSelection { get; set; }
    public float ElapsedTime { get; set; }
}

public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public class TapGesture : Gesture { }

public class LongPressGesture : Gesture { }

public class SwipeGesture : Gesture
{
    public FingerGestures.SwipeDirection Direction { get; set; }
    public float Velocity { get; set; }
}

public class PinchGesture : ContinuousGesture
{
    public float Delta { get; set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; set; }
}
