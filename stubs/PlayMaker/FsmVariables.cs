// Stand-in for PlayMaker's FSM variables (HutongGames.PlayMaker; the library is not part of this
// project): FsmInt, FsmFloat, FsmBool, FsmString, FsmGameObject, FsmObject, the FsmVariables that
// holds an FSM's named ones, FsmOwnerDefault and FsmProperty.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>A value an action reads or writes: a plain value, or an FSM variable shared with other actions.</summary>
    public abstract class NamedVariable
    {
        internal bool none;

        /// <summary>True for a field left unset (PlayMaker's "None").</summary>
        public bool IsNone { get { return none; } }

        internal abstract object RawValue { get; }

        /// <summary>Makes every variable field of an action (arrays too) that is still null a None one, as PlayMaker's editor does.</summary>
        internal static void FillNone(object action)
        {
            foreach (FieldInfo f in action.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (typeof(NamedVariable).IsAssignableFrom(t) && !t.IsAbstract && f.GetValue(action) == null)
                    f.SetValue(action, None(t));
                else if (t == typeof(FsmOwnerDefault) && f.GetValue(action) == null)
                    f.SetValue(action, new FsmOwnerDefault());
                else if (t.IsArray && typeof(NamedVariable).IsAssignableFrom(t.GetElementType()) && f.GetValue(action) is Array a)
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) == null) a.SetValue(None(t.GetElementType()), i);
            }
        }

        static NamedVariable None(Type t)
        {
            NamedVariable v = (NamedVariable)Activator.CreateInstance(t);
            v.none = true;
            return v;
        }
    }

    public class FsmInt : NamedVariable
    {
        public int Value { get; set; }
        internal override object RawValue { get { return Value; } }
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
        public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
    }

    public class FsmFloat : NamedVariable
    {
        public float Value { get; set; }
        internal override object RawValue { get { return Value; } }
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
        public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
    }

    public class FsmBool : NamedVariable
    {
        public bool Value { get; set; }
        internal override object RawValue { get { return Value; } }
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
        public override string ToString() { return Value.ToString(); }
    }

    public class FsmString : NamedVariable
    {
        string m_Value = "";
        public string Value { get { return m_Value; } set { m_Value = value ?? ""; } }
        internal override object RawValue { get { return Value; } }
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
        public override string ToString() { return Value; }
    }

    public class FsmGameObject : NamedVariable
    {
        public GameObject Value { get; set; }
        internal override object RawValue { get { return Value; } }
    }

    public class FsmObject : NamedVariable
    {
        public UnityEngine.Object Value { get; set; }
        /// <summary>The type of object this variable holds (the component type an action looks for).</summary>
        public Type ObjectType { get; set; } = typeof(UnityEngine.Object);
        internal override object RawValue { get { return Value; } }
    }

    /// <summary>The named variables of an FSM, shared by its actions and by the code that holds the FSM.</summary>
    public class FsmVariables
    {
        readonly Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

        /// <summary>Declares a variable of the FSM under a name, e.g. Add("PetData", (FsmInt)1).</summary>
        public T Add<T>(string name, T variable) where T : NamedVariable
        {
            variables[name] = variable;
            return variable;
        }

        public FsmInt GetFsmInt(string name) { return Get<FsmInt>(name); }
        public FsmFloat GetFsmFloat(string name) { return Get<FsmFloat>(name); }
        public FsmBool GetFsmBool(string name) { return Get<FsmBool>(name); }
        public FsmString GetFsmString(string name) { return Get<FsmString>(name); }

        T Get<T>(string name) where T : NamedVariable
        {
            NamedVariable v;
            return variables.TryGetValue(name, out v) ? v as T : null;
        }
    }

    /// <summary>The object an action works on: the FSM's owner unless another one is given.</summary>
    public class FsmOwnerDefault
    {
        public FsmGameObject GameObject;
    }

    /// <summary>A member (a property or field, "a.b" for a nested one) of an object, set to a value by an action.</summary>
    public class FsmProperty
    {
        public FsmObject TargetObject;
        public string PropertyName;
        public NamedVariable Value;
        /// <summary>Marks the property as one an action sets (rather than reads).</summary>
        public bool setProperty;

        public void SetValue()
        {
            if (TargetObject == null || TargetObject.Value == null || string.IsNullOrEmpty(PropertyName) || Value == null) return;
            object target = TargetObject.Value;
            string[] path = PropertyName.Split('.');
            for (int i = 0; i < path.Length - 1 && target != null; i++) target = Member(target, path[i], null, false);
            if (target != null) Member(target, path[path.Length - 1], Value.RawValue, true);
        }

        static object Member(object target, string name, object value, bool set)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            PropertyInfo p = target.GetType().GetProperty(name, flags);
            FieldInfo f = p == null ? target.GetType().GetField(name, flags) : null;
            if (p == null && f == null) throw new MissingMemberException(target.GetType().Name, name);
            Type type = p != null ? p.PropertyType : f.FieldType;
            if (!set) return p != null ? p.GetValue(target) : f.GetValue(target);
            if (value != null && !type.IsInstanceOfType(value))
                value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (p != null) p.SetValue(target, value);
            else f.SetValue(target, value);
            return null;
        }
    }
}
