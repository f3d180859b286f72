/*
 * Opens the rating panel. OnExecute expects the event value to be an object array whose first
 * element is the EvaluateStarDataUI; it loads the UI_EvaluateStar prefab under the root canvas,
 * attaches and fills the view, wraps it in a mediator and shows it. An empty or missing payload
 * does nothing.
 */
using melbeVo;
using UnityEngine;


public class UI_EvaluateStarCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_EvaluateStar.ToString(); } }
    public override void OnCreate()
    {
        proxy = new UI_EvaluateStarProxy(NAME);
    }

    protected override void OnDispose()
    {
    }


    protected override void OnExecute(IEvent evt)
    {

        if (evt == null || (evt.GetValue() as object[]).Length == 0)
        {
            return;
        }

        CommonDataMgr.createPrefab(UGUItools.RootCanvasGo("Canvas"), Enum_Bundle.ui_bundle.ToString(),
        "UI_EvaluateStar", (GameObject x) =>
        {
            UI_EvaluateStar view = UGUItools.addCompTo<UI_EvaluateStar>(x, null);
            view.InitData((evt.GetValue() as object[])[0] as EvaluateStarDataUI);
            mediator = new UI_EvaluateStarMediator(view, NAME);

            UIHelper.SetActive(true, view.gameObject);
        }, false);
    }
}
