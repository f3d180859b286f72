// Stand-in for Unity's Time and player loop (the engine is not part of this project): frames of a
// fixed step, so that runs repeat exactly. The start (stubs/UnityPlayer) and the tests drive it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - EngineLoop.levelLoadTime; } }
        public static float fixedDeltaTime { get { return EngineLoop.FrameStep; } set { } }
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class EngineLoop
    {
        /// <summary>Seconds of game time a frame lasts.</summary>
        public static float FrameStep = 1f / 30f;

        /// <summary>Exceptions thrown by the game's code during frames: logged, and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Run at the end of every frame (the player's input reset, for one).</summary>
        public static event Action FrameEnded;

        internal static float levelLoadTime;
        static readonly List<KeyValuePair<float, Action>> scheduled = new List<KeyValuePair<float, Action>>();

        internal static void Schedule(float at, Action action) { scheduled.Add(new KeyValuePair<float, Action>(at, action)); }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            Time.unscaledTime += FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (KeyValuePair<float, Action> s in scheduled.ToArray())
            {
                if (s.Key > Time.time) continue;
                scheduled.Remove(s);
                try { s.Value(); }
                catch (Exception e) { Report(e); }
            }
            Lifecycle.Tick("FixedUpdate");
            Lifecycle.Tick("Update");
            Coroutine.ResumeAll(false);
            Animator.Advance();
            Lifecycle.Tick("LateUpdate");
            Coroutine.ResumeAll(true);
            Object.FlushDestroyed();
            if (FrameEnded != null) FrameEnded();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameStep / 2f;
            while (Time.unscaledTime < end) Step();
        }

        /// <summary>Destroys every object and sets time back to zero: a fresh start, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null) Object.DestroyNow(go);
            Object.pendingDestroy.Clear();
            Coroutine.running.Clear();
            Lifecycle.behaviours.Clear();
            scheduled.Clear();
            Errors.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            levelLoadTime = 0f;
        }
    }
}
