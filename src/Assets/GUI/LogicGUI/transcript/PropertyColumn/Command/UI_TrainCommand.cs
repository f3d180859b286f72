/*
 * Opens the training view. If the event carries an argument array, its first element becomes the
 * proxy's identy and the proxy is reset. The cached view is then shown again, or on first use it
 * is loaded from the UI bundle, placed under the canvas and given a mediator.
 */
using melbeVo;
using UnityEngine;

/// <summary>
/// 训练界面的命令
/// 训练界面只创建一次，之后重复显示和隐藏
/// </summary>
public class UI_TrainCommand : CommandBasic
{
    /// <summary>
    /// Static, so one view is kept across executions; OnDispose nulls it, and the next execute
    /// loads it again.
    /// </summary>
    private static UI_Train view;

    public static string NAME
    {
        get { return CMD_Enum.UI_Train.ToString(); }
    }

    protected override void OnExecute(IEvent evt)
    {
        if ((object[])evt.GetValue() != null)
        {
            UI_TrainProxy.proxy.identy = (uint)(((object[])evt.GetValue())[0]);
            UI_TrainProxy.toReset();
        }
        if (view != null)
        {
            view.gameObject.SetActive(true);
        }
        else
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Train", delegate (GameObject back)
            {
                view = UGUItools.createCompByPrefab<UI_Train>(back, GameConfig.CANVAS.gameObject);

                mediator = new UI_TrainMediator(view, NAME);
            });
        }
    }

    public override void OnCreate()
    {
        proxy = new UI_TrainProxy(NAME);
    }

    protected override void OnDispose()
    {
        view = null;
    }

    public void hidden()
    {
        // Only deactivates the view, and needs the asynchronous load to have set it first.
        view.gameObject.SetActive(false);
    }
}
