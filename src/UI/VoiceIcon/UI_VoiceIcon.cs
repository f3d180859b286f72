/*
 * Voice-recording popup. Each enable starts a countdown that rewrites the tip text and finally
 * deactivates the object, and each disable ends voice recognition once. The static canspeek flag
 * is shared with UI_VoiceIconCommand.Show.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

class UI_VoiceIcon : ViewBasic
{
    public static bool canspeek = true;

    protected override void GameAwake()
    {
        _voiceTips = transform.FindChild("Text").GetComponent<Text>();
    }

    /// <summary>
    /// 组件销毁时调用
    /// </summary>
    protected override void GameOnDestroy()
    {

    }

    /// <summary>
    /// 组件激活时调用
    /// </summary>
    protected override void GameOnEnable()
    {
        _callBody = new CallFn(callBody);
        DebugTool.Log("StartVoiceRecognition");
        // Unregistering first stops any earlier countdown under the same key. The shown number
        // starts at 20, and each tick callback lowers it by one: 20, 19, 18.
        TimerMgr.UnRegister("keep20SecondsToVoice");
        var timeNumber = 20;
        _voiceTips.text = string.Format(ConvertDataMgr.GetTextByID("902"), timeNumber);
        TimerMgr.Register("keep20SecondsToVoice", 20,
        () => {
            gameObject.SetActive(false);
        }, () => {
            timeNumber--;
            _voiceTips.text = string.Format(ConvertDataMgr.GetTextByID("902"), timeNumber);
        }, null, 1f);
    }

    void callBody()
    {
        DebugTool.Log("EndVoiceRecognition");
        SDK_PluginMgr.EndVoiceRecognition();
        TimerMgr.UnRegister("waittingforSpeek");
        // If the one-second waittingforSpeek timer had not yet reset canspeek, the countdown is
        // cancelled, a message is shown and the recognized text is cleared.
        if (!canspeek)
        {
            TimerMgr.UnRegister("keep20SecondsToVoice");
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1250"));
            SDK_PluginMgr.CleanOutputText();
        }
        canspeek = true;
    }

    protected override void GameOnDisable()
    {
        if (_callBody != null)
        {
            _callBody();
            // Nulling it makes callBody run at most once per enable.
            _callBody = null;
        }
    }
    protected override void GameStart() { }
    protected override void GameUpdate() { }

    private CallFn _callBody;
    private Text _voiceTips;
}
