using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delayed and repeating calls, usable from plain classes as well as components. A hidden runner
/// object, kept across scene loads, fires the timers from its Update on Time.time, so they follow
/// the time scale and stop while the game is paused.
/// </summary>
public static class TimerUtil
{
    public delegate void Callback();
    public delegate void ArgCallback(object arg);

    private class Timer
    {
        public Delegate callback;
        public object arg;
        public float fireTime;
        public bool repeat;
        public float interval;
        public bool cancelled;
    }

    /// <summary>
    /// Drives the timers. Created on its own object the first time a timer is added, and again
    /// whenever that object has been destroyed.
    /// </summary>
    private class TimerRunner : MonoBehaviour
    {
        void Update()
        {
            Tick();
        }
    }

    private static List<Timer> m_timers = new List<Timer>();
    private static TimerRunner m_runner;

    /// <summary>
    /// Calls callback once, delay seconds from now.
    /// </summary>
    public static void In(float delay, Callback callback)
    {
        Add(callback, null, delay, false, 0f);
    }

    /// <summary>
    /// Calls callback(arg) once, delay seconds from now.
    /// </summary>
    public static void In(float delay, ArgCallback callback, object arg)
    {
        Add(callback, arg, delay, false, 0f);
    }

    /// <summary>
    /// Calls callback delay seconds from now, then every interval seconds (at most once a frame)
    /// until it is cancelled.
    /// </summary>
    public static void InSchedule(float delay, Callback callback, float interval)
    {
        Add(callback, null, delay, true, interval);
    }

    /// <summary>
    /// Cancels every pending timer whose callback is a method of this name, whatever its object.
    /// </summary>
    public static void CancelAll(string methodName)
    {
        for (int i = m_timers.Count - 1; i >= 0; i--)
        {
            Timer timer = m_timers[i];
            if (timer.callback.Method.Name == methodName)
            {
                timer.cancelled = true;
                m_timers.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Cancels every pending timer.
    /// </summary>
    public static void DestroyAll()
    {
        for (int i = 0; i < m_timers.Count; i++)
        {
            m_timers[i].cancelled = true;
        }
        m_timers.Clear();
    }

    private static void Add(Delegate callback, object arg, float delay, bool repeat, float interval)
    {
        if (m_runner == null)
        {
            GameObject go = new GameObject("TimerUtil");
            UnityEngine.Object.DontDestroyOnLoad(go);
            m_runner = go.AddComponent<TimerRunner>();
        }
        Timer timer = new Timer();
        timer.callback = callback;
        timer.arg = arg;
        timer.fireTime = Time.time + delay;
        timer.repeat = repeat;
        timer.interval = interval;
        m_timers.Add(timer);
    }

    private static void Tick()
    {
        float now = Time.time;
        // A copy, so timers added by a callback wait for the next frame; a timer cancelled by a
        // callback is skipped.
        Timer[] timers = m_timers.ToArray();
        for (int i = 0; i < timers.Length; i++)
        {
            Timer timer = timers[i];
            if (timer.cancelled || timer.fireTime > now)
            {
                continue;
            }
            if (timer.repeat)
            {
                timer.fireTime = now + timer.interval;
            }
            else
            {
                timer.cancelled = true;
                m_timers.Remove(timer);
            }
            // A call on a component or object that has been destroyed is dropped.
            UnityEngine.Object target = timer.callback.Target as UnityEngine.Object;
            if (!ReferenceEquals(target, null) && target == null)
            {
                timer.cancelled = true;
                m_timers.Remove(timer);
                continue;
            }
            if (timer.callback is ArgCallback)
            {
                ((ArgCallback)timer.callback)(timer.arg);
            }
            else
            {
                ((Callback)timer.callback)();
            }
        }
    }
}
