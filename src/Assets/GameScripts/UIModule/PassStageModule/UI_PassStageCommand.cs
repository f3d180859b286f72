/*
 * Shows the pass-stage panel. Each execution takes the first payload element as the stage data.
 * The first run loads the prefab by coroutine under RootCanvasGo_DOWN and sets up the mediator.
 * Later runs just pass the data to the existing panel.
 */
using UnityEngine;
using melbeVo;

public  class UI_PassStageCommand : CommandBasic
{
    public static string NAME
    {
        get { return CMD_Enum.UI_PassStagePanel.ToString(); }
    }
    PassStagePanelDataUI passStageData;
    UI_PassStagePanel passStagePanel;
    public override void OnCreate()
    {
      
    }
    protected override void OnDispose()
    {
    }

    protected override void OnExecute(IEvent evt)
    {
        // With an empty or missing payload the data from the previous execution is reused.
        if (evt != null && evt.GetValue() !=null && ((object[])evt.GetValue()).Length >0)
        {
            // Throws InvalidCastException if the first element is not a PassStagePanelDataUI.
            passStageData = (PassStagePanelDataUI)((object[])evt.GetValue())[0];

        }
        if (passStagePanel == null)
        {
            AssetBundles.AssetBundleManager.StartCoroutine(LoadUI());
        }else
        {
            passStagePanel.InitData(passStageData);
        }
      
    }

    System.Collections.IEnumerator LoadUI()
    {
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();

        yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_PassStagePanel", obj =>
        {

            UI_PassStagePanel view = UGUItools.createCompByPrefab<UI_PassStagePanel>(obj, UGUItools.RootCanvasGo_DOWN, true);
            // Reads passStageData when the load completes, so data from an execution during
            // loading is used.
            view.InitData(passStageData);
            mediator = new UI_PassStageMediator(view, NAME);
            view.transform.localRotation = Quaternion.Euler(Vector3.zero);
            passStagePanel = view;
        }));

    }

 
}
