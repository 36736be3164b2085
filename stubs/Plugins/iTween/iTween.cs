// Stand-in for the iTween plug-in: an iTween component on the target moves, scales, shakes, punches or feeds a value over game time and calls back by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only five of iTween's ease types exist here. An "easetype" string naming any other ease,
    /// such as one iTween itself accepts, makes Enum.Parse in Launch throw.
    /// </summary>
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeInOutCubic, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

    enum Kind { MoveTo, MoveFrom, ScaleFrom, ShakePosition, PunchScale, ValueTo }

    Kind kind;
    Hashtable args;
    float duration = 1f, delay, elapsed, valueFrom, valueTo, current;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop;
    bool isLocal, started, announced, reverse, stopped;
    Vector3 from, to, original;
    Vector3[] path;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // With an odd count of arguments, the last one is dropped here. iTween's own Hash logs an
        // error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.MoveFrom, args); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Launch(target, Kind.ScaleFrom, Hash("scale", scale, "time", time)); }
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.ShakePosition, Hash("amount", amount, "time", time)); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

    // Pauses every tween on the target where it stands.
    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.enabled = false;
    }

    // Stops every tween on the target.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Dispose();
    }

    // Stops every running tween in the scene whose kind starts with the given name (for example "ShakePosition" or "Move").
    public static void Stop(string type)
    {
        foreach (UnityEngine.Object found in FindObjectsOfType(typeof(iTween)))
        {
            iTween tween = (iTween)found;
            if (tween.kind.ToString().StartsWith(type, StringComparison.OrdinalIgnoreCase))
                tween.Dispose();
        }
    }

    static void Launch(GameObject target, Kind kind, Hashtable given)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry entry in given)
            args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

        // A new tween of the same group (move, scale, shake, punch) on the object replaces the older one, which first puts the
        // object back at rest if it was heading there (from, shake, punch); value tweens run side by side.
        if (kind != Kind.ValueTo)
        {
            foreach (iTween old in target.GetComponents<iTween>())
            {
                if (old.stopped || Group(old.kind) != Group(kind)) continue;
                if (old.started && old.kind != Kind.MoveTo) old.Apply(1f);
                old.Dispose();
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time")) tween.duration = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype")) tween.ease = args["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : (EaseType)args["easetype"];
        if (args.Contains("looptype")) tween.loop = args["looptype"] is string l ? (LoopType)Enum.Parse(typeof(LoopType), l, true) : (LoopType)args["looptype"];
        tween.isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);

        if (kind == Kind.MoveFrom || kind == Kind.ScaleFrom) tween.Begin();
    }

    static Kind Group(Kind kind)
    {
        return kind == Kind.MoveFrom ? Kind.MoveTo : kind;
    }

    void Dispose()
    {
        stopped = true;
        Destroy(this);
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    // Reads the start and end values once the delay has passed ("from" tweens at the call, so the object shows its starting value at once).
    void Begin()
    {
        started = true;
        switch (kind)
        {
            case Kind.MoveTo:
                from = Position;
                to = Axes(args.Contains("position") ? PositionArg() : from);
                if (args["path"] is Vector3[] points)
                {
                    bool fromHere = !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"]);
                    path = new Vector3[points.Length + (fromHere ? 1 : 0)];
                    if (fromHere) path[0] = from;
                    points.CopyTo(path, fromHere ? 1 : 0);
                }
                break;
            case Kind.MoveFrom:
                to = Position;
                from = Axes(args.Contains("position") ? PositionArg() : to);
                break;
            case Kind.ScaleFrom:
                to = transform.localScale;
                from = (Vector3)args["scale"];
                break;
            case Kind.ShakePosition:
                original = Position;
                to = (Vector3)args["amount"];
                break;
            case Kind.PunchScale:
                original = transform.localScale;
                // Only the "x", "y" and "z" entries set the punch size here. iTween also takes an
                // "amount" vector for PunchScale, which this ignores.
                to = Axes(Vector3.zero);
                break;
            case Kind.ValueTo:
                valueFrom = Convert.ToSingle(args["from"]);
                valueTo = Convert.ToSingle(args["to"]);
                break;
        }
        if (args.Contains("speed"))
            duration = (kind == Kind.ValueTo ? Math.Abs(valueTo - valueFrom) : PathLength()) / Convert.ToSingle(args["speed"]);
        Apply(0f);
    }

    Vector3 PositionArg()
    {
        object given = args["position"];
        return given is Transform t ? (isLocal ? t.localPosition : t.position) : (Vector3)given;
    }

    Vector3 Axes(Vector3 v)
    {
        if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
        return v;
    }

    float PathLength()
    {
        if (path == null) return (to - from).magnitude;
        float length = 0f;
        for (int i = 1; i < path.Length; i++) length += (path[i] - path[i - 1]).magnitude;
        return length;
    }

    void Update()
    {
        if (stopped) return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            if (delay > 0f) return;
        }
        if (!started) Begin();
        if (!announced)
        {
            announced = true;
            CallBack("onstart");
        }
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
        Apply(reverse ? 1f - t : t);
        CallBack("onupdate");
        if (t < 1f) return;

        if (loop == LoopType.none) Dispose();
        else if (loop == LoopType.pingPong) reverse = !reverse;
        elapsed = 0f;
        CallBack("oncomplete");
    }

    void Apply(float t)
    {
        float e = Ease(t);
        switch (kind)
        {
            case Kind.MoveTo:
            case Kind.MoveFrom:
                Position = path != null ? OnPath(e) : from + (to - from) * e;
                break;
            case Kind.ScaleFrom:
                transform.localScale = from + (to - from) * e;
                break;
            case Kind.ShakePosition:
                // A random offset within the amount, shrinking to nothing by the end.
                Vector3 size = to * (1f - t);
                Position = original + new Vector3(size.x * Shake(), size.y * Shake(), size.z * Shake());
                break;
            case Kind.PunchScale:
                // A quickly fading swing around the first scale, back to it at the end.
                float swing = t >= 1f ? 0f : MathF.Pow(2f, -10f * t) * MathF.Sin(t * 2f * MathF.PI / 0.3f);
                transform.localScale = original + to * swing;
                break;
            case Kind.ValueTo:
                current = valueFrom + (valueTo - valueFrom) * e;
                break;
        }
    }

    // Walks the polyline through the path points, at even speed along its length.
    Vector3 OnPath(float t)
    {
        // iTween itself follows a Catmull-Rom spline through the path points. This walks straight
        // segments between them, so bends come out as sharp corners.
        float goal = PathLength() * t;
        for (int i = 1; i < path.Length; i++)
        {
            float part = (path[i] - path[i - 1]).magnitude;
            if (goal <= part || i == path.Length - 1)
                return part > 0f ? path[i - 1] + (path[i] - path[i - 1]) * (goal / part) : path[i];
            goal -= part;
        }
        return path[0];
    }

    /// <summary>
    /// The fixed seed makes shake offsets repeat from run to run. iTween draws them from
    /// UnityEngine.Random.
    /// </summary>
    static readonly System.Random random = new System.Random(1);

    static float Shake() { return (float)(random.NextDouble() * 2.0 - 1.0); }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case EaseType.easeInOutBack:
                const float s = 1.70158f * 1.525f;
                return t < 0.5f
                    ? (2f * t) * (2f * t) * ((s + 1f) * 2f * t - s) / 2f
                    : ((2f * t - 2f) * (2f * t - 2f) * ((s + 1f) * (2f * t - 2f) + s) + 2f) / 2f;
            default: return t;
        }
    }

    // Sends the named callback ("onstart", "onupdate", "oncomplete") to its target, by default the tweened object; a value tween's update carries the value.
    void CallBack(string name)
    {
        if (!(args[name] is string method)) return;
        GameObject target = args[name + "target"] as GameObject;
        if (!args.Contains(name + "target")) target = gameObject;
        if (target == null) return;
        object param = kind == Kind.ValueTo && name == "onupdate" ? current : args[name + "params"];
        target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }
}
