/*
 * Name-keyed timers driven by a persistent GameObject. CoroutineTasks.Run creates that object on
 * first use, and its Update calls TimerMgr.Tick each frame. Tick runs the registered timers in
 * registration order, then the heartbeat. A timer calls update whenever its next update time
 * arrives and calls complete once at its end time, after which it stops. Timers use scaled game
 * time, while the heartbeat uses real time and survives UnRegisterAll; CoroutineTask runs
 * coroutines on the same object, independent of any view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;

/// <summary>
/// 一个计时: 到时调用 complete; 期间每隔 interval 秒 (interval &lt;= 0 时每帧) 调用 update
/// </summary>
public class TimerLogic
{
    internal string name;
    internal Action complete, update;
    internal float endTime, interval, nextUpdate;
    internal bool unscaled, running;

    internal void Set(string name, float delay, Action complete, Action update, float interval, bool unscaled)
    {
        this.name = name;
        this.complete = complete;
        this.update = update;
        this.interval = interval;
        this.unscaled = unscaled;
        float now = Now;
        endTime = now + delay;
        // An interval of 0 or less makes the first update due at once and then every frame. For
        // example, delay 3 and interval 1 at time 10 give endTime 13 and a first update at 11.
        nextUpdate = interval > 0 ? now + interval : now;
        running = true;
    }

    internal float Now
    {
        get { return unscaled ? Time.realtimeSinceStartup : Time.time; }
    }
}

/// <summary>
/// 按名字登记的计时器, 由帧循环驱动 (游戏时间, 心跳用真实时间)
/// </summary>
public static class TimerMgr
{
    private const float EPSILON = 0.0001f;

    private static Dictionary<string, TimerLogic> timers = new Dictionary<string, TimerLogic>();
    private static List<TimerLogic> order = new List<TimerLogic>();
    private static TimerLogic heartBeat;

    /// <summary>
    /// 登记计时 (同名的旧计时被取代); 传入 logic 时停掉它并复用
    /// </summary>
    public static TimerLogic Register(string name, float delay, Action complete, Action update = null, TimerLogic logic = null, float interval = -1f)
    {
        // Stopping the previous holder of the name first keeps a single entry per name in both
        // timers and order.
        UnRegister(name);
        if (logic == null)
        {
            logic = new TimerLogic();
        }
        else
        {
            // Stop removes a reused logic from order, and from timers under its old name, before
            // Set renames it.
            Stop(logic);
        }

        logic.Set(name, delay, complete, update, interval, false);
        timers.Add(name, logic);
        order.Add(logic);
        // Ensures the runner exists, since nothing ticks the timers without it.
        CoroutineTasks.Run();
        return logic;
    }

    /// <summary>
    /// 每隔 interval 秒调用 update, 直到 UnRegister(name)
    /// </summary>
    public static void UpdateTime(string name, Action update, float interval)
    {
        // An infinite delay means the end time is never reached, so complete never fires.
        Register(name, float.PositiveInfinity, null, update, null, interval);
    }

    public static void UnRegister(string name)
    {
        TimerLogic logic;
        if (name != null && timers.TryGetValue(name, out logic))
        {
            Stop(logic);
        }
    }

    public static void UnRegisterAll()
    {
        // Marking each timer as not running makes the snapshot in an ongoing Tick skip them.
        foreach (TimerLogic logic in order)
        {
            logic.running = false;
        }
        timers.Clear();
        order.Clear();
    }

    /// <summary>
    /// 心跳: 每隔 interval 秒 (真实时间) 调用 beat, 不受 UnRegisterAll 影响
    /// </summary>
    public static void HeartBeatStart(float interval, Action beat)
    {
        // A new heartbeat replaces the old one, which is then no longer ticked.
        heartBeat = new TimerLogic();
        heartBeat.Set("HeartBeat", float.PositiveInfinity, null, beat, interval, true);
        CoroutineTasks.Run();
    }

    public static void HeartBeatStop()
    {
        if (heartBeat != null)
        {
            heartBeat.running = false;
            heartBeat = null;
        }
    }

    private static void Stop(TimerLogic logic)
    {
        // A timer that has already stopped returns early, so repeated calls do nothing.
        if (!logic.running)
        {
            return;
        }
        logic.running = false;
        order.Remove(logic);
        TimerLogic cur;
        // Removes only the map entry that still points to this logic, so a newer timer with the
        // same name survives.
        if (logic.name != null && timers.TryGetValue(logic.name, out cur) && cur == logic)
        {
            timers.Remove(logic.name);
        }
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    internal static void Tick()
    {
        // The snapshot lets callbacks register or stop timers mid-loop. A timer registered during
        // this loop first ticks on the next frame.
        foreach (TimerLogic logic in order.ToArray())
        {
            Tick(logic);
        }
        if (heartBeat != null)
        {
            Tick(heartBeat);
        }
    }

    private static void Tick(TimerLogic logic)
    {
        if (!logic.running)
        {
            return;
        }

        // EPSILON lets a time within 0.0001 s of the target count as reached, which absorbs float
        // rounding.
        float now = logic.Now + EPSILON;
        if (logic.update != null && now >= logic.nextUpdate)
        {
            // With a positive interval the next time advances from the scheduled time rather than
            // from now, so the schedule does not drift. A frame that skips several intervals fires
            // update once, and the timer catches up over the following frames.
            logic.nextUpdate = logic.interval > 0 ? logic.nextUpdate + logic.interval : now;
            logic.update();
        }

        // The running check skips completion if update itself stopped or replaced this timer.
        if (logic.running && now >= logic.endTime)
        {
            // complete is read before Stop and called after it, so complete can register a new
            // timer under the same name without that timer being removed.
            Action complete = logic.complete;
            Stop(logic);
            if (complete != null)
            {
                complete();
            }
        }
    }
}

namespace melbeVo
{
    /// <summary>
    /// 不依附界面的协程任务, 在框架的常驻物体上运行
    /// </summary>
    public class CoroutineTask
    {
        private Coroutine coroutine;

        public CoroutineTask(IEnumerator routine, bool autoStart = true)
        {
            if (autoStart)
            {
                // The routine starts at once. With autoStart false nothing starts, and Stop has
                // nothing to stop.
                coroutine = CoroutineTasks.Run().StartCoroutine(routine);
            }
        }

        public void Stop()
        {
            // The runner is checked too, since the Unity object may have been destroyed.
            if (coroutine != null && CoroutineTasks.runner != null)
            {
                CoroutineTasks.runner.StopCoroutine(coroutine);
            }
            coroutine = null;
        }
    }

    /// <summary>
    /// 框架的常驻物体 (跨场景保留): 每帧驱动 TimerMgr, 运行 CoroutineTask
    /// </summary>
    internal class CoroutineTasks : MonoBehaviour
    {
        internal static CoroutineTasks runner;

        internal static CoroutineTasks Run()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("CoroutineTasks");
                // Surviving scene loads keeps timers and coroutines running when the scene
                // changes.
                DontDestroyOnLoad(go);
                runner = go.AddComponent<CoroutineTasks>();
            }
            return runner;
        }

        private void Update()
        {
            TimerMgr.Tick();
        }
    }
}
