/*
 * Holds no data or logic; the static proxy property looks it up from the facade by the voice
 * command's name.
 */
using proto;
using LitJson;
using UnityEngine;
using melbeVo;

public class UI_VoiceIconProxy : ProxyBasic
{
    public static UI_VoiceIconProxy proxy { get { return (UI_VoiceIconProxy)Facade.instance.GetProxy(UI_VoiceIconCommand.NAME); } }

    public UI_VoiceIconProxy(string NAME) : base(NAME)
    {

    }

    public override void OnCreate()
    {
    }

    public override void OnDispose()
    {
    }

}
