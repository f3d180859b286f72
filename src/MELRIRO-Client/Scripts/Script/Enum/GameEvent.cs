/// <summary>
/// 自定义事件类。
/// </summary>

using System;
using melbeVo;

public class GameEvent : CEvent
{

    /// <summary>
    /// Passes the event name and any extra arguments straight to CEvent.
    /// </summary>
    public GameEvent(string eventName, params System.Object[] params_)
        : base(eventName, params_)
    {

    }
}
