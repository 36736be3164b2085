// Stand-in for NGUI's EventDelegate: callbacks kept in lists that widgets execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute() { if (mCallback != null) mCallback(); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }

    /// <summary>
    /// Unlike NGUI, there is no oneShot option, so a delegate stays in the list after it runs.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate found = list.Find(del => Equals(del.mCallback, callback));
        if (found != null) return found;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(del => Equals(del.mCallback, callback)) > 0;
    }
}
