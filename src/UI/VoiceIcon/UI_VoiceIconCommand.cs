/*
 * Loads the voice popup once onto the high canvas, inactive, and gives it a new mediator on each
 * execution. The static Show and Hidden methods then toggle the popup, and Show also starts voice
 * recognition when canspeek allows it.
 */
using UnityEngine;
using melbeVo;

public class UI_VoiceIconCommand : CommandBasic
{
    //命令
    public static string NAME { get { return CMD_Enum.UI_Voice.ToString(); } }

    protected override void OnExecute(IEvent evt)
    {
        keep = true;
        if (_view == null)
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Voice", (GameObject prf) => {
                _view = UGUItools.createCompByPrefab<UI_VoiceIcon>(prf, GameConfig.HIGHT_CANVAS.gameObject);
                _view.gameObject.SetActive(false);
                mediator = new UI_VoiceIconMediator(_view, NAME);
                mediator.execute(proxy);
            });
        }
        else
        {
            // A reused view is deactivated again, so each execution leaves the popup hidden until
            // Show.
            _view.gameObject.SetActive(false);
            mediator = new UI_VoiceIconMediator(_view, NAME);
            mediator.execute(proxy);
        }
    }
    public override void OnCreate() { proxy = new UI_VoiceIconProxy(NAME); }

    protected override void OnDispose()
    {
        _view = null;
    }

    public static void Show()
    {
        if (_view != null)
        {
            _view.gameObject.SetActive(true);
        }
        // Recognition starts only while canspeek is true. The flag is cleared at once and a
        // one-second timer sets it back, so a second Show within that second only reactivates the
        // view.
        if (UI_VoiceIcon.canspeek)
        {
            UI_VoiceIcon.canspeek = false;
            SDK_PluginMgr.StartVoiceRecognition();
            TimerMgr.Register("waittingforSpeek", 1,
              () => {      UI_VoiceIcon.canspeek = true;   });
        }
    }

    public static void Hidden()
    {
        if (_view != null)
        {
            _view.gameObject.SetActive(false);
        }
    }
    static UI_VoiceIcon _view;
}
