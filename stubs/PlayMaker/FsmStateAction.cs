// Stand-in for PlayMaker's FsmStateAction and its editor attributes (HutongGames.PlayMaker; the
// library is not part of this project). The attributes only describe an action to an editor.
using System;

namespace HutongGames.PlayMaker
{
    /// <summary>A step of a state: entered with it, updated each frame until it finishes, exited with it.</summary>
    public abstract class FsmStateAction
    {
        internal bool entered, finished;

        public Fsm Fsm { get; internal set; }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        /// <summary>Ends this action's part in its state; when every action of the state is done, FINISHED is sent.</summary>
        public void Finish() { finished = true; }
    }

    public enum ActionCategory { Device, GameObject, Input, Logic, Math, StateMachine, Transform, UnityObject }

    public enum UIHint { Variable, Tag, Layer }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { }
        public ActionCategoryAttribute(ActionCategory category) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HasFloatSliderAttribute : Attribute
    {
        public HasFloatSliderAttribute(float minValue, float maxValue) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CompoundArrayAttribute : Attribute
    {
        public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName) { }
    }
}
