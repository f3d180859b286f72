// Stand-in for iTween (the tween library is not part of this project): each tween is an iTween
// component on the object it moves, advancing on the frame loop over its "time" after its "delay",
// and sending its "onupdate"/"oncomplete" messages by name, as iTween does.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only six ease curves exist in this stub; iTween's other curves, such as spring or punch, are
    /// missing.
    /// </summary>
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeOutExpo, easeOutBack, easeInOutSine }

    /// <summary>
    /// Only none is defined and no "looptype" argument is read, whereas iTween also offers loop and
    /// pingPong.
    /// </summary>
    public enum LoopType { none }

    string kind;
    Hashtable args;
    float duration, delay, elapsed;
    EaseType ease;
    bool local, begun, done;
    Vector3 from, to;
    float fromValue, toValue;

    /// <summary>A table of tween arguments from name, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd trailing argument is silently dropped here, while iTween's Hash reports an error
        // for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    /// <summary>Scales (the local scale) to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
    /// <summary>Rotates to the Euler angles "rotation" (local with "islocal").</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "RotateTo", args); }
    /// <summary>Runs a number from "from" to "to", handing each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "ValueTo", args); }

    public static void Stop(GameObject target) { Stop(target, null); }

    /// <summary>Stops the tweens of one kind ("MoveTo", "ScaleTo", ...) on the object, or all of them.</summary>
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if (type != null && !string.Equals(t.kind, type, StringComparison.OrdinalIgnoreCase)) continue;
            t.done = true;
            Destroy(t);
        }
    }

    static void Launch(GameObject target, string kind, Hashtable hash)
    {
        Stop(target, kind);
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry e in hash) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        // Only "time", "delay", "easetype" and "islocal" are read; iTween's "speed", which can
        // replace "time", is ignored.
        t.duration = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        t.delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        t.local = args.Contains("islocal") && (bool)args["islocal"];
    }

    void Update()
    {
        if (done) return;
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun)
        {
            begun = true;
            Begin();
        }
        elapsed += Time.deltaTime;
        float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        float value = Apply(p >= 1f ? 1f : Ease(ease, p));
        Send("onupdate", value);
        if (p < 1f || done) return;
        done = true;
        Send("oncomplete", null);
        Destroy(this);
    }

    void Begin()
    {
        switch (kind)
        {
            // Only "position", "scale" and "rotation" are read as the targets; iTween's
            // single-axis "x", "y" and "z" arguments have no effect in this stub.
            case "MoveTo":
                from = local ? transform.localPosition : transform.position;
                to = ToVector(args["position"]);
                break;
            case "ScaleTo":
                from = transform.localScale;
                to = ToVector(args["scale"]);
                break;
            case "RotateTo":
                from = local ? transform.localEulerAngles : transform.eulerAngles;
                to = ToVector(args["rotation"]);
                to = new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
                break;
            default:
                fromValue = ToFloat(args["from"]);
                toValue = ToFloat(args["to"]);
                break;
        }
    }

    float Apply(float e)
    {
        Vector3 v = from + (to - from) * e;
        switch (kind)
        {
            case "MoveTo":
                if (local) transform.localPosition = v;
                else transform.position = v;
                break;
            case "ScaleTo":
                transform.localScale = v;
                break;
            case "RotateTo":
                if (local) transform.localEulerAngles = v;
                else transform.eulerAngles = v;
                break;
        }
        return fromValue + (toValue - fromValue) * e;
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeOutBack:
                const float s = 1.70158f;
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
            default: return t;
        }
    }

    static float DeltaAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    /// <summary>Sends the message named by args[key] to its "...target" object (this one by default), with its "...params" or the value.</summary>
    void Send(string key, object value)
    {
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        object param = args.Contains(key + "params") ? args[key + "params"] : value;
        foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = Lifecycle.Find(mb.GetType(), method);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] call = ps.Length == 0 ? null : new[] { ToType(param, ps[0].ParameterType) };
            try { m.Invoke(mb, call); }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
        }
    }

    static object ToType(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value)) return value;
        if (type == typeof(int) && value is float f) return (int)Math.Round(f);
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static float ToFloat(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

    static Vector3 ToVector(object value) { return value is Vector2 v2 ? (Vector3)v2 : (Vector3)value; }
}
