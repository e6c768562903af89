using System;
using System.Collections.Generic;

/// <summary>
/// Runs actions queued from any thread on the main thread, on the next frame.
/// </summary>
public class Loom : SingletonMono<Loom>
{
    private static readonly List<Action> mQueue = new List<Action>();

    public static void Initialize()
    {
        _ = Singleton;
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (mQueue)
        {
            mQueue.Add(action);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (mQueue)
        {
            actions = mQueue.ToArray();
            mQueue.Clear();
        }
        foreach (var action in actions)
        {
            action();
        }
    }
}
