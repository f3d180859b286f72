// Stand-in for Unity's Animator and Animation (the engine is not part of this project): no clips or
// state machines are held here, so an Animator keeps its parameters and the state last played,
// whose normalized time advances on the frames as a clip of one second would. Of the pets' animator
// controller only the moves that the code waits for are kept: the state a value of "ActID" takes it to
// (the home show, the walk, the collect act, and the jump with the pounce in and out of it that the pet's
// jump and break actions walk through).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum HumanBodyBones { Head = 10 }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;

        public int shortNameHash { get { return hash; } }
        public float normalizedTime { get { return time; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash; }
    }

    public sealed class Animator : Behaviour
    {
        const float ClipLength = 1f;
        static readonly List<Animator> animators = new List<Animator>();
        static readonly int actID = StringToHash("ActID");
        // ActID value -> state: Stand2HomeShow -> HomeShow, Jump -> Jump, Collect -> Collect, Move -> MoveTree, Stand2Pounce -> Stand2Pounce, Pounce2Stand -> Pounce2Stand.
        static readonly Dictionary<int, string> actStates = new Dictionary<int, string>
        {
            [9] = "HomeShow", [12] = "Jump", [19] = "Collect", [50] = "MoveTree", [63] = "Stand2Pounce", [68] = "Pounce2Stand",
        };

        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        AnimatorStateInfo state;

        public float speed = 1f;
        public bool applyRootMotion;
        internal Vector3 lookAtPosition;
        internal float lookAtWeight;

        Animator() { animators.Add(this); }

        /// <summary>The CRC-32 of the name, as state and parameter ids are made.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
            }
            return (int)~crc;
        }

        /// <summary>True once the animator has been active.</summary>
        public bool isInitialized { get { return awoken; } }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value)
        {
            parameters[id] = value;
            if (id == actID && actStates.TryGetValue(value, out string stateName)) Play(stateName);
        }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(StringToHash(name), out float v) ? v : 0f; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = 1f; }

        public void Play(string stateName) { state = new AnimatorStateInfo { hash = StringToHash(stateName) }; }

        /// <summary>The state last played (one layer is kept).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return state; }

        /// <summary>No avatar is held here: every bone is at the animator's own transform.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return transform; }

        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }

        /// <summary>Advances the state of every running animator by one frame.</summary>
        internal static void Advance()
        {
            animators.RemoveAll(a => a.destroyed);
            foreach (Animator a in animators)
                if (a.running) a.state.time += Time.deltaTime * a.speed / ClipLength;
        }
    }

    /// <summary>A clip's state: its time runs from 0 to its length (one second: there are no clips here).</summary>
    public sealed class AnimationState
    {
        public float time;
        public float length = 1f;
    }

    /// <summary>Plays clips by name; a clip plays for its length on the frame loop, then stops.</summary>
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        bool playing;

        public bool isPlaying { get { return playing && running; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public bool Play() { playing = true; return true; }
        public bool Play(string name)
        {
            current = name;
            this[name].time = 0f;
            playing = true;
            float end = Time.time + this[name].length;
            EngineLoop.Schedule(end, () => { if (current == name && Time.time >= end) playing = false; });
            return true;
        }
        public bool IsPlaying(string name) { return isPlaying && current == name; }
        public void Sample() { if (current != null && this[current].time >= this[current].length) playing = false; }
    }
}
