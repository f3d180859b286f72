/*
 * Builds PlayMaker FSMs in code from states, transitions and the project's pet actions, or loads
 * one from a template onto a pet object. It then drives frames or seconds through EngineLoop and
 * asserts which state is active, which animator states played and which Facade events fired.
 * EngineLoop is reset before each test, and again before each new FSM in the J120 test, so earlier
 * objects stop taking part. Facade handlers a test adds are removed at its end. J124 instead runs
 * a scripted player session through GameRun.Player and reads its log lines.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using melbeVo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The pet FSM jobs (J120-J125): FSMs of the project's actions on a pet object reach the state their actions lead to.</summary>
    public class PetFsmTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test, so this reset runs before each
        /// one.
        /// </summary>
        public PetFsmTests()
        {
            EngineLoop.Reset();
        }

        static int ActID(Animator anim)
        {
            return (int)anim.GetFloat("ActID");
        }

        [Fact]
        public void J120_SwitchChoosesItsCaseAndAWaitEndsOnItsBoolOrItsTimeout()
        {
            GameObject pet = new GameObject("Pet");
            PlayMakerFSM pm = pet.AddComponent<PlayMakerFSM>();
            FsmInt choice = pm.Fsm.Variables.Add("Choice", (FsmInt)2);
            FsmBool done = pm.Fsm.Variables.Add("Done", (FsmBool)false);
            // Switch is the first state added and the FSM is expected to start there; its
            // transitions lead TWO to Wait and ONE to One.
            IntSwitch2 sw = pm.Fsm.AddState("Switch").AddTransition("ONE", "One").AddTransition("TWO", "Wait").AddAction<IntSwitch2>();
            sw.intVariable = choice;
            // compareTo and sendEvent pair up by index: a Choice equal to compareTo[i] sends
            // sendEvent[i], so Choice 2 sends TWO.
            sw.compareTo = new FsmInt[] { 1, 2 };
            sw.sendEvent = new[] { new FsmEvent("ONE"), new FsmEvent("TWO") };
            WaitBool wait = pm.Fsm.AddState("Wait").AddTransition("FINISHED", "Done").AddAction<WaitBool>();
            // Both ways out of Wait lead to Done through FINISHED: Done turning true, as in the
            // first FSM, or maxTime passing, as in the second.
            wait.m_Target = done;
            wait.checkValue = true;
            wait.maxTime = 2f;
            pm.Fsm.AddState("One");
            pm.Fsm.AddState("Done");

            // Done is still false, so after five frames the FSM sits in Wait.
            EngineLoop.RunFrames(5);
            Assert.Equal("Wait", pm.ActiveStateName);
            done.Value = true;
            EngineLoop.RunFrames(1);
            Assert.Equal("Done", pm.ActiveStateName);

            EngineLoop.Reset();
            pet = new GameObject("Pet");
            pm = pet.AddComponent<PlayMakerFSM>();
            // This FSM starts in Wait, and its bool is never set, so only the 2 s limit can end
            // the wait.
            wait = pm.Fsm.AddState("Wait").AddTransition("FINISHED", "Done").AddAction<WaitBool>();
            wait.m_Target = pm.Fsm.Variables.Add("Done", (FsmBool)false);
            wait.checkValue = true;
            wait.maxTime = 2f;
            pm.Fsm.AddState("Done");
            // 1.9 s is under the 2 s maxTime; the next 0.3 s takes it to 2.2 s, past the limit,
            // and the FSM reaches Done.
            EngineLoop.RunSeconds(1.9f);
            Assert.Equal("Wait", pm.ActiveStateName);
            EngineLoop.RunSeconds(0.3f);
            Assert.Equal("Done", pm.ActiveStateName);

            // past its time (mid-clip), the compare still waits for the end of the pet's clip (a clip of one second here)
            EngineLoop.Reset();
            pet = new GameObject("Pet");
            pet.AddComponent<Animator>().Play("MoveTree");
            pm = pet.AddComponent<PlayMakerFSM>();
            TimeValueCompareAndWaitStateEnd clipEnd = pm.Fsm.AddState("Wait").AddTransition("TIME_OVER", "Done").AddAction<TimeValueCompareAndWaitStateEnd>();
            clipEnd.floatVariable = pm.Fsm.Variables.Add("Start", (FsmFloat)0f);
            clipEnd.compareValue = 1.5f;
            clipEnd.timeOverEvent = new FsmEvent("TIME_OVER");
            pm.Fsm.AddState("Done");
            // With Start at 0 and compareValue 1.5, the time is passed at 1.5 s, halfway through
            // the second one-second clip; that clip ends at 2.0 s, so the FSM still waits at 1.8 s
            // and has moved on by 2.1 s.
            EngineLoop.RunSeconds(1.8f);
            Assert.Equal("Wait", pm.ActiveStateName);
            EngineLoop.RunSeconds(0.3f);
            Assert.Equal("Done", pm.ActiveStateName);
        }

        [Fact]
        public void J121_ThePetJumpsAndIsBrokenOutOfItToItsWalkAndBackByTheAnimatorsOwnMoves()
        {
            GameObject pet = new GameObject("Pet");
            Animator anim = pet.AddComponent<Animator>();
            PlayMakerFSM pm = pet.AddComponent<PlayMakerFSM>();
            Fsm fsm = pm.Fsm;
            // enterID and stateName are both Jump, and the first move recorded below is Jump;
            // ENTERED then moves the FSM to WaitFinish.
            WaitEnterActState enter = fsm.AddState("WaitEnter").AddTransition("ENTERED", "WaitFinish").AddAction<WaitEnterActState>();
            enter.enterID = PetEnum.ActID.Jump;
            enter.stateName = PetEnum.ActState.Jump;
            enter.maxTime = 5f;
            enter.sendEvent = new FsmEvent("ENTERED");
            FsmState state = fsm.AddState("WaitFinish").AddTransition("FINISHED", "Pounce");
            WaitFinishActState finish = state.AddAction<WaitFinishActState>();
            finish.stateName = PetEnum.ActState.Jump;
            finish.maxTime = 5f;
            // WaitFinish runs two actions together, each with its own 5 s limit, and FINISHED
            // leads on to Pounce.
            state.AddAction<BreakStateToMoveTree>().maxTime = 5f;
            // Pounce is given Stand2Pounce as its enterID and Jump as its finishID; FINISHED takes
            // it to WaitJump.
            SetActAniAsTrigger2 pounce = fsm.AddState("Pounce").AddTransition("FINISHED", "WaitJump").AddAction<SetActAniAsTrigger2>();
            pounce.enterID = (int)PetEnum.ActID.Stand2Pounce;
            pounce.finishID = (int)PetEnum.ActID.Jump;
            // WaitJump watches the Jump state with Pounce2Stand as its finishID, and sends ENTERED
            // toward ToJump.
            WaitEnterActState2 jump = fsm.AddState("WaitJump").AddTransition("ENTERED", "ToJump").AddAction<WaitEnterActState2>();
            jump.stateName = (int)PetEnum.ActState.Jump;
            jump.finishID = (int)PetEnum.ActID.Pounce2Stand;
            jump.maxTime = 5f;
            jump.sendEvent = new FsmEvent("ENTERED");
            // ToJump sends JUMPED toward Hide, whose HidePetByScale finishes into Done.
            BreakStateToJump toJump = fsm.AddState("ToJump").AddTransition("JUMPED", "Hide").AddAction<BreakStateToJump>();
            toJump.maxTime = 5f;
            toJump.sendEvent = new FsmEvent("JUMPED");
            fsm.AddState("Hide").AddTransition("FINISHED", "Done").AddAction<HidePetByScale>();
            fsm.AddState("Done");

            // each state the FSM and the animator pass through, each once
            List<string> states = new List<string>();
            // Fsm.StateEntered is static and fires for every FSM, so the handler keeps only this
            // test's fsm; it is detached after the loop so it cannot collect from later tests.
            System.Action<Fsm, string> entered = (f, name) => { if (f == fsm) states.Add(name); };
            Fsm.StateEntered += entered;
            List<string> moves = new List<string>();
            string last = null;
            // At most 60 single frames run, and the loop stops early once Done is active.
            for (int i = 0; i < 60 && pm.ActiveStateName != "Done"; i++)
            {
                EngineLoop.RunFrames(1);
                // Each frame looks up the layer-0 animator state among the four names. A name is
                // added only when it differs from the previous frame's. A frame matching none sets
                // last to null, so a name seen again after such a frame is added again.
                string move = System.Array.Find(new[] { "Jump", "MoveTree", "Stand2Pounce", "Pounce2Stand" }, n => anim.GetCurrentAnimatorStateInfo(0).IsName(n));
                if (move != null && move != last) moves.Add(move);
                last = move;
            }
            Fsm.StateEntered -= entered;

            // The FSM enters each of its seven states once, in the order its transitions chain
            // them.
            Assert.Equal(new[] { "WaitEnter", "WaitFinish", "Pounce", "WaitJump", "ToJump", "Hide", "Done" }, states);
            // Jump appears three times and Stand2Pounce twice, each after a different move, so the
            // animator left and re-entered states rather than holding one.
            Assert.Equal(new[] { "Jump", "Pounce2Stand", "MoveTree", "Stand2Pounce", "Jump", "Pounce2Stand", "Stand2Pounce", "Jump" }, moves);
            // HidePetByScale leaves the pet at one hundredth of unit scale on every axis.
            Assert.Equal(Vector3.one * 0.01f, pet.transform.localScale);
        }

        [Fact]
        public void J122_ThePetsFsmRunsAFeedFromReadyToTheEndOfItsAnimation()
        {
            List<string> heard = new List<string>();
            // Each handler records its event's name and returns true; the order in heard shows
            // which of the two Facade events fired first.
            System.Func<object[], bool> ready = a => { heard.Add("ready"); return true; };
            System.Func<object[], bool> play = a => { heard.Add("play"); return true; };
            Facade.instance.AddEvent(Event_Enum.DoRaise_CurRaiseReady.ToString(), ready);
            Facade.instance.AddEvent(Event_Enum.DoRaise_ToPlayRaiseAnim.ToString(), play);
            GameObject pet = new GameObject("YardPet");
            Animator anim = pet.AddComponent<Animator>();
            // The FSM comes from the template_InterAct_Full template rather than being built here;
            // the test only drives it through events and the animator.
            PlayMakerFSM pm = FSMHelper.AddFSM(pet.transform, "FSMTemplate/template_InterAct_Full");

            EngineLoop.RunFrames(1);
            Assert.Equal("Idle", pm.ActiveStateName);
            // One frame after REACHED_FEED, the FSM's AIState int must be FoodOrWater.
            pm.SendEvent("REACHED_FEED");
            EngineLoop.RunFrames(1);
            Assert.Equal((int)PetEnum.AIState.FoodOrWater, pm.FsmVariables.GetFsmInt("AIState").Value);
            pm.SendEvent("FEED");
            EngineLoop.RunFrames(1);
            // Playing EatDrink and then MoveTree on the animator, a frame apart, must bring the
            // FSM to RaiseEnd within two more frames.
            anim.Play("EatDrink");
            EngineLoop.RunFrames(1);
            anim.Play("MoveTree");
            EngineLoop.RunFrames(2);

            Assert.Equal("RaiseEnd", pm.ActiveStateName);
            // Each Facade event fires once, ready before play.
            Assert.Equal(new[] { "ready", "play" }, heard);
            // Facade.instance is reached through a static member, so handlers left on it would
            // also hear other tests' events; both are removed here.
            Facade.instance.RemoveEvent(Event_Enum.DoRaise_CurRaiseReady.ToString(), ready);
            Facade.instance.RemoveEvent(Event_Enum.DoRaise_ToPlayRaiseAnim.ToString(), play);
        }

        [Fact]
        public void J124_TheHomePetAnswersTapsOnItsHeadAndBodyFollowsAHeldDragAndTimesOutAfterThePlayerLetsGo()
        {
            // A run of the player: the touch FSM on the home pet, a tap on its head, one on its body, a drag of its body
            // 200 pixels to the right, then a press held on it for 8 s (more than the 5 s time-out) and the time-out only
            // once it is let go.
            const string Body = "Space/Pets/YardPet/Bip001/Bip001 Spine";
            // GameRun.Player runs the commands as one player session and returns its log lines;
            // copying them into a list allows IndexOf and FindIndex searches.
            List<string> run = new List<string>(GameRun.Player("alice", "fsm touch Space/Pets/YardPet", "wait 2",
                "click Space/Pets/YardPet/Bip001/Bip001 Head", "wait 1", "click " + Body, "wait 1",
                "dump " + Body, "drag " + Body + " 200 0", "dump " + Body,
                "press Space/Pets/YardPet 8", "wait 8.5", "dump Space/Pets/YardPet/Bip001", "wait 6"));
            // Each index is that of the log line reporting the click or the drag; the FSM's
            // reaction is expected on the lines just after it.
            int head = run.IndexOf("Space/Pets/YardPet/Bip001/Bip001 Head: clicked"), body = run.IndexOf(Body + ": clicked");
            // letGo is the first log line equal to the Bip001 path, which the script reaches only
            // after the 8 s press and the 8.5 s wait.
            int drag = run.IndexOf(Body + ": dragged"), letGo = run.IndexOf("Space/Pets/YardPet/Bip001");
            Assert.StartsWith("fsm touch: event HEAD", run[head + 1]);
            Assert.StartsWith("fsm touch: event BODY", run[body + 1]);
            // The second line after the drag must be the Drag state and the third the DROPPED
            // event.
            Assert.StartsWith("fsm touch: state Drag", run[drag + 2]);
            Assert.StartsWith("fsm touch: event DROPPED", run[drag + 3]);
            // x parses the first number after " at (" in a log line, the x coordinate that a dump
            // writes for an object.
            System.Func<int, float> x = line => float.Parse(System.Text.RegularExpressions.Regex.Match(run[line], @" at \((\d+),").Groups[1].Value);
            // Searching forward from the drag line finds the dump made after it, and searching
            // backward finds the one made before. The body must have moved right by 150 to 200 of
            // the 200 pixels dragged; for example, x = 500 before and 680 after gives 180.
            Assert.InRange(x(run.FindIndex(drag, l => l.StartsWith(Body + " at "))) - x(run.FindLastIndex(drag, l => l.StartsWith(Body + " at "))), 150f, 200f);
            int timeOut = run.FindIndex(l => l.StartsWith("fsm touch: event TIME_OUT"));
            // The TIME_OUT event must come after the post-press dump, so it did not fire while the
            // press was held; on failure the message is the whole log.
            Assert.True(timeOut > letGo, string.Join("\n", run));
            // The line after the time-out must be the Walk state.
            Assert.StartsWith("fsm touch: state Walk", run[timeOut + 1]);
        }

        /// <summary>
        /// The object whose PlayEffect property SetPetEffect sets; every value set is appended to
        /// played, so the test can count the effects played.
        /// </summary>
        public class EffectTarget : MonoBehaviour
        {
            public readonly List<string> played = new List<string>();
            public string PlayEffect { set { played.Add(value); } }
        }

        [Fact]
        public void J125_SceneTriggerReadiesThePetPlaysItsEffectAndResetsItsLook()
        {
            int readied = 0, reset = 0;
            System.Func<object[], bool> onReady = a => { readied++; return true; };
            System.Func<object[], bool> onReset = a => { reset++; return true; };
            Facade.instance.AddEvent(Event_Enum.SceneTrigger_Ready.ToString(), onReady);
            Facade.instance.AddEvent(Event_Enum.SceneTrigger_ResetPetLook.ToString(), onReset);
            GameObject pet = new GameObject("Pet");
            EffectTarget target = pet.AddComponent<EffectTarget>();
            PlayMakerFSM pm = pet.AddComponent<PlayMakerFSM>();
            // Ready runs ReadySceneTrigger, which must raise SceneTrigger_Ready once, and FINISHED
            // then moves on to Effect.
            pm.Fsm.AddState("Ready").AddTransition("FINISHED", "Effect").AddAction<ReadySceneTrigger>();
            FsmState effect = pm.Fsm.AddState("Effect").AddTransition("RESET", "Reset");
            SetPetEffect play = effect.AddAction<SetPetEffect>();
            // The FsmProperty points at target's PlayEffect with setProperty true, so every play
            // adds "yun" to played.
            play.targetProperty = new FsmProperty { TargetObject = new FsmObject { Value = target }, PropertyName = "PlayEffect", Value = (FsmString)"yun", setProperty = true };
            play.playInterval = 1f;
            // TimeValueCompare starts from 0, is checked every frame, and sends RESET once 3 s
            // have passed in Effect; with a playInterval of 1 s, at least three effects must be
            // played before then.
            TimeValueCompare over = effect.AddAction<TimeValueCompare>();
            over.floatVariable = (FsmFloat)0f;
            over.compareValue = 3f;
            over.everyFrame = true;
            over.timeOverEvent = new FsmEvent("RESET");
            pm.Fsm.AddState("Reset").AddTransition("FINISHED", "End").AddAction<SceneTriggerResetLook>();
            pm.Fsm.AddState("End");

            // One frame is enough for Ready to finish and Effect to become active.
            EngineLoop.RunFrames(1);
            Assert.Equal("Effect", pm.ActiveStateName);
            // 3.2 s takes Effect past its 3 s limit, then through Reset into End.
            EngineLoop.RunSeconds(3.2f);

            Assert.Equal("End", pm.ActiveStateName);
            Assert.Equal(1, readied);
            Assert.Equal(1, reset);
            Assert.True(target.played.Count >= 3);
            Facade.instance.RemoveEvent(Event_Enum.SceneTrigger_Ready.ToString(), onReady);
            Facade.instance.RemoveEvent(Event_Enum.SceneTrigger_ResetPetLook.ToString(), onReset);
        }
    }
}
