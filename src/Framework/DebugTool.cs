/*
 * Decides what reaches Unity's console using a static flag and a selected programmer value. Plain
 * and colored logs and warnings print only while the flag is on, and errors always print. LogMsg
 * prints only when the flag is on and the caller's programmer value matches the selected one, and
 * it serializes the object to JSON including its fields. The two small wrapper classes fix the
 * programmer value for their callers.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// 程序员 (只显示 setDebug 所选的人的调试输出)
/// </summary>
public enum ProgramerName
{
    Burt,
    Jerry,
    Soltemex,
}

/// <summary>
/// 调试输出: 彩色日志只在 setDebug 打开时输出, 错误总是输出
/// </summary>
public static class DebugTool
{
    private static bool _isDebug = true;
    private static ProgramerName _programer = ProgramerName.Burt;

    /// <summary>
    /// IncludeFields makes public fields of message objects appear in the output. IgnoreCycles
    /// writes null for a back-reference instead of failing on a cyclic object graph.
    /// </summary>
    private static readonly JsonSerializerOptions msgOptions = new JsonSerializerOptions
    {
        IncludeFields = true,
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
    };

    public static void setDebug(bool isDebug, ProgramerName programer)
    {
        _isDebug = isDebug;
        _programer = programer;
    }

    public static void Log(object message)
    {
        if (_isDebug) Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if (_isDebug) Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    public static void LogRed(object message) { LogColor("red", message); }
    public static void LogGreen(object message) { LogColor("green", message); }
    public static void LogBlue(object message) { LogColor("blue", message); }
    public static void LogCyan(object message) { LogColor("cyan", message); }
    public static void LogYellow(object message) { LogColor("yellow", message); }
    public static void LogOrange(object message) { LogColor("orange", message); }
    public static void LogPurple(object message) { LogColor("purple", message); }
    public static void LogPink(object message) { LogColor("#ffc0cb", message); }
    public static void LogWhite(object message) { LogColor("white", message); }

    private static void LogColor(string color, object message)
    {
        // Unity's console rich text renders the color tag, which accepts a color name or a hex
        // value such as the one used for pink.
        if (_isDebug) Debug.Log("<color=" + color + ">" + message + "</color>");
    }

    /// <summary>
    /// 输出某个程序员的消息 (协议消息等对象按字段输出)
    /// </summary>
    internal static void LogMsg(ProgramerName programer, object msg)
    {
        if (!_isDebug || _programer != programer)
        {
            return;
        }

        string text;
        try
        {
            // The output is the runtime type name, a space, then the JSON, so an object of type
            // Foo with field a = 1 prints as Foo {"a":1}.
            text = msg == null ? "null" : msg.GetType().Name + " " + JsonSerializer.Serialize(msg, msg.GetType(), msgOptions);
        }
        catch (Exception)
        {
            // msg cannot be null here, because the null case never reaches serialization. ToString
            // is the fallback when serialization throws.
            text = msg.ToString();
        }
        Debug.Log(text);
    }
}

public static class JerryDebug
{
    public static void LogMsg(object msg)
    {
        DebugTool.LogMsg(ProgramerName.Jerry, msg);
    }
}

public static class SoltemexDebug
{
    public static void LogMsg(object msg)
    {
        DebugTool.LogMsg(ProgramerName.Soltemex, msg);
    }
}
