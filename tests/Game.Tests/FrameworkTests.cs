/*
 * Exercises the core framework apart from the game's screens: commands registered with the Facade
 * by name and the proxies they create, events dispatched to listeners, and timers driven by the
 * engine's frame loop. The constructor resets the engine loop before each test.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using Xunit;



namespace Game.Tests
{
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            EngineLoop.Reset();
        }

        /// <summary>
        /// Counts its creations in a static field, which the constructor does not reset.
        /// </summary>
        class CountingProxy : ProxyBasic
        {
            public static int created;
            public CountingProxy(string name) : base(name) { }
            public override void OnCreate() { created++; }
        }

        class CountingCommand : CommandBasic
        {
            public static readonly List<object[]> executed = new List<object[]>();
            /// <summary>
            /// The command makes its proxy when it is created, and the test expects the Facade to
            /// hold that same proxy under the name "CountingProxy".
            /// </summary>
            public override void OnCreate() { proxy = new CountingProxy("CountingProxy"); }
            /// <summary>
            /// Records each event's value, which arrives as the object[] of the arguments given to
            /// CEvent.
            /// </summary>
            protected override void OnExecute(IEvent evt) { executed.Add((object[])evt.GetValue()); }
        }

        [Fact]
        public void CommandRegisteredByNameIsCreatedOnceAndRunsWithTheEventValues()
        {
            Facade.instance.RegisterCmd(typeof(CountingCommand), "CountingCommand");
            Facade.instance.ExecuteCmd(new CEvent("CountingCommand", 1, "a"));
            Facade.instance.ExecuteCmd(new CEvent("CountingCommand", 2, "b"));

            Assert.Equal(1, CountingProxy.created);
            Assert.Same(Facade.instance.GetProxy("CountingProxy"), Facade.instance.GetCmd("CountingCommand").proxy);
            Assert.Equal(new object[] { 1, "a" }, CountingCommand.executed[0]);
            Assert.Equal(new object[] { 2, "b" }, CountingCommand.executed[1]);
            // Unregisters the command so its name is free again.
            Facade.instance.RemoveCmd("CountingCommand");
        }

        [Fact]
        public void EventReachesEveryListenerInOrderAndNoneAfterRemoveEvent()
        {
            List<string> heard = new List<string>();
            System.Func<object[], bool> first = args => { heard.Add("first " + args[0]); return true; };
            System.Func<object[], bool> second = args => { heard.Add("second " + args[0]); return true; };
            Facade.instance.AddEvent("TestEvent", first);
            Facade.instance.AddEvent("TestEvent", second);

            Facade.instance.DispatchEvent(new GameEvent("TestEvent", "x"));
            // Both listeners are removed before the second dispatch, so "y" reaches neither and
            // only the two "x" lines are heard.
            Facade.instance.RemoveEvent("TestEvent", first);
            Facade.instance.RemoveEvent("TestEvent", second);
            Facade.instance.DispatchEvent(new GameEvent("TestEvent", "y"));

            Assert.Equal(new[] { "first x", "second x" }, heard);
        }

        [Fact]
        public void TimerFiresAfterItsDelayOnTheFrameLoopAndNotAfterUnRegister()
        {
            int fired = 0, cancelled = 0;
            TimerMgr.Register("fires", 1f, () => fired++);
            TimerMgr.Register("cancelled", 1f, () => cancelled++);

            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(0, fired);
            TimerMgr.UnRegister("cancelled");
            // After 0.5 + 1 = 1.5 s the 1 s timer has fired once, and the timer unregistered at
            // 0.5 s never has.
            EngineLoop.RunSeconds(1f);

            Assert.Equal(1, fired);
            Assert.Equal(0, cancelled);
        }
    }
}
