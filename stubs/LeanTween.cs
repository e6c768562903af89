// Stand-in for the LeanTween tweening library: only delayedCall, run on the frame loop by a hidden kept GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// delayedCall returns an empty LTDescr, so none of LeanTween's chained setters exist. init ignores
/// maxTweens, and the editor component's methods do nothing.
/// </summary>
public class LTDescr
{
}

public static class LeanTween
{
    class Runner : MonoBehaviour
    {
        internal readonly List<KeyValuePair<float, Action>> m_Calls = new List<KeyValuePair<float, Action>>();

        void Update()
        {
            var calls = m_Calls.ToArray();
            m_Calls.Clear();
            foreach (var call in calls)
            {
                float left = call.Key - Time.deltaTime;
                if (left > 0)
                {
                    m_Calls.Add(new KeyValuePair<float, Action>(left, call.Value));
                }
                else
                {
                    call.Value();
                }
            }
        }
    }

    static Runner s_Runner;

    public static void init(int maxTweens)
    {
        GetRunner();
    }

    static Runner GetRunner()
    {
        if (s_Runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<Runner>();
        }
        return s_Runner;
    }

    public static LTDescr delayedCall(float delay, Action onComplete)
    {
        GetRunner().m_Calls.Add(new KeyValuePair<float, Action>(delay, onComplete));
        return new LTDescr();
    }
}

namespace DentedPixel.LTEditor
{
    public class LeanTweenVisual : MonoBehaviour
    {
        public void buildAllTweensAgainNow()
        {
        }

        public void play()
        {
        }
    }
}
