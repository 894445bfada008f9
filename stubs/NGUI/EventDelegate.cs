// Stand-in for NGUI's EventDelegate (NGUI can't be had here): a callback kept in a list that a
// widget executes.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    /// <summary>
    /// Replaces whatever the list held with this one callback.
    /// </summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var eventDelegate in list.ToArray())
        {
            eventDelegate.callback();
        }
    }
}
