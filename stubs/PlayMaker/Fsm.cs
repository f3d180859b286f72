// Stand-in for PlayMaker's Fsm, FsmState, FsmEvent, FsmTime and the PlayMakerFSM component
// (HutongGames.PlayMaker; the library is not part of this project): it runs FSMs for real. A state
// enters its actions in order, updates the unfinished ones each frame and sends FINISHED when all
// are done; an event takes the active state's transition (or a global one), exiting the state and
// entering the next. FSMs are built in code: AddState, FsmState.AddAction, AddTransition.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmEvent
    {
        /// <summary>Sent by a state when all of its actions have finished.</summary>
        public static readonly FsmEvent Finished = new FsmEvent("FINISHED");

        public FsmEvent(string name) { Name = name; }

        public string Name { get; private set; }

        public override string ToString() { return Name; }
    }

    public static class FsmTime
    {
        public static float RealtimeSinceStartup { get { return Time.realtimeSinceStartup; } }
    }

    /// <summary>A state of an FSM: its actions, and the state each event leads to.</summary>
    public class FsmState
    {
        internal readonly List<FsmStateAction> actions = new List<FsmStateAction>();
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        internal bool finishedSent;
        readonly Fsm fsm;

        internal FsmState(Fsm fsm, string name)
        {
            this.fsm = fsm;
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Adds an action of type T, reset as when it is added in PlayMaker's editor (its variable fields
        /// left null become None); set its fields on the action returned.</summary>
        public T AddAction<T>() where T : FsmStateAction, new()
        {
            T action = new T();
            action.Fsm = fsm;
            action.Reset();
            NamedVariable.FillNone(action);
            actions.Add(action);
            return action;
        }

        /// <summary>Makes the event named eventName (FINISHED included) lead from this state to the state named toState.</summary>
        public FsmState AddTransition(string eventName, string toState)
        {
            transitions[eventName] = toState;
            return this;
        }
    }

    public class Fsm
    {
        /// <summary>Raised for every state an FSM enters (the FSM, the state's name).</summary>
        public static event Action<Fsm, string> StateEntered;
        /// <summary>Raised for every event sent to an FSM in a state (the FSM, the event's name).</summary>
        public static event Action<Fsm, string> EventSent;

        const int DefaultMaxLoopCount = 1000;

        readonly List<FsmState> states = new List<FsmState>();
        readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
        readonly PlayMakerFSM owner;
        FsmState active, next;
        bool busy;

        internal Fsm(PlayMakerFSM owner)
        {
            this.owner = owner;
            Name = "FSM";
            Variables = new FsmVariables();
        }

        public string Name { get; set; }
        /// <summary>The state entered when the FSM starts (the first state added, unless set).</summary>
        public string StartState { get; set; }
        public FsmVariables Variables { get; private set; }
        public GameObject GameObject { get { return owner != null ? owner.gameObject : null; } }
        public string ActiveStateName { get { return active != null ? active.Name : ""; } }
        /// <summary>How many state changes one event or frame may cause before the FSM is taken to be looping (0: the default).</summary>
        public int MaxLoopCountOverride { get; set; }

        public FsmState AddState(string name)
        {
            FsmState state = new FsmState(this, name);
            states.Add(state);
            if (StartState == null) StartState = name;
            return state;
        }

        /// <summary>Makes the event named eventName lead from any state to the state named toState.</summary>
        public void AddGlobalTransition(string eventName, string toState) { globalTransitions[eventName] = toState; }

        public FsmInt GetFsmInt(string name) { return Variables.GetFsmInt(name); }
        public FsmFloat GetFsmFloat(string name) { return Variables.GetFsmFloat(name); }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            FsmGameObject go = ownerDefault.GameObject;
            return go == null || go.IsNone ? GameObject : go.Value;
        }

        /// <summary>Takes the active state's transition for the event, if it has one. An event sent while the FSM is
        /// busy (from an action) is taken once that action returns; the first one with a transition wins.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null || active == null) return;
            if (EventSent != null) EventSent(this, fsmEvent.Name);
            if (next == null) next = Target(fsmEvent.Name);
            if (!busy) Run(null);
        }

        FsmState Target(string eventName)
        {
            string to;
            if (!active.transitions.TryGetValue(eventName, out to) && !globalTransitions.TryGetValue(eventName, out to)) return null;
            FsmState state = states.Find(s => s.Name == to);
            if (state == null) throw new InvalidOperationException("FSM " + Name + " has no state " + to);
            return state;
        }

        internal void Start()
        {
            if (active != null || busy || StartState == null) return;
            next = states.Find(s => s.Name == StartState);
            Run(null);
        }

        internal void Update()
        {
            if (active == null || busy) return;
            Run(() =>
            {
                foreach (FsmStateAction action in active.actions)
                {
                    if (!action.entered || action.finished) continue;
                    action.OnUpdate();
                    if (next != null) return;
                }
                CheckFinished();
            });
        }

        internal void Stop()
        {
            next = null;
            Exit();
        }

        void Run(Action work)
        {
            busy = true;
            try
            {
                if (work != null) work();
                int loops = 0;
                int max = MaxLoopCountOverride > 0 ? MaxLoopCountOverride : DefaultMaxLoopCount;
                while (next != null)
                {
                    if (++loops > max)
                    {
                        Debug.LogError("FSM " + Name + " changed state more than " + max + " times at once: stopped in " + ActiveStateName);
                        next = null;
                        break;
                    }
                    FsmState to = next;
                    next = null;
                    Exit();
                    Enter(to);
                }
            }
            finally { busy = false; }
        }

        void Enter(FsmState state)
        {
            active = state;
            state.finishedSent = false;
            if (StateEntered != null) StateEntered(this, state.Name);
            foreach (FsmStateAction action in state.actions) action.entered = action.finished = false;
            foreach (FsmStateAction action in state.actions)
            {
                action.entered = true;
                action.OnEnter();
                if (next != null) return;
            }
            CheckFinished();
        }

        void CheckFinished()
        {
            if (next != null || active.finishedSent || !active.actions.TrueForAll(a => a.finished)) return;
            active.finishedSent = true;
            Event(FsmEvent.Finished);
        }

        void Exit()
        {
            FsmState state = active;
            if (state == null) return;
            active = null;
            foreach (FsmStateAction action in state.actions)
            {
                if (!action.entered) continue;
                action.entered = false;
                action.OnExit();
            }
        }
    }
}

/// <summary>The component that runs an FSM on its GameObject: started on Start, updated each frame.</summary>
public class PlayMakerFSM : UnityEngine.MonoBehaviour
{
    HutongGames.PlayMaker.Fsm fsm;

    public HutongGames.PlayMaker.Fsm Fsm { get { return fsm ?? (fsm = new HutongGames.PlayMaker.Fsm(this)); } }
    public HutongGames.PlayMaker.FsmVariables FsmVariables { get { return Fsm.Variables; } }
    public string ActiveStateName { get { return Fsm.ActiveStateName; } }

    public void SendEvent(string eventName) { Fsm.Event(new HutongGames.PlayMaker.FsmEvent(eventName)); }

    void Start() { Fsm.Start(); }
    void Update() { Fsm.Update(); }
    void OnDestroy() { if (fsm != null) fsm.Stop(); }
}
