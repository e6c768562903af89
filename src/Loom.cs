using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions queued from any thread on the main thread, on the next frame.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom mInstance;
    private static readonly List<Action> mQueue = new List<Action>();

    public static void Initialize()
    {
        if (mInstance != null)
        {
            return;
        }
        mInstance = new GameObject("Loom").AddComponent<Loom>();
        DontDestroyOnLoad(mInstance.gameObject);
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
