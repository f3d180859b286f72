/*
 * Opens the combo HUD: OnExecute loads the UI_Combo prefab from the UI bundle asynchronously, then
 * creates the view under the lower root canvas, wraps it in a UI_ComboMediator under NAME,
 * initialises it with null data and resets its local rotation.
 */
using UnityEngine;

public class UI_ComboCommand : melbeVo.CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_Combo.ToString(); } }

    public UI_ComboCommand()
        : base() { }

    public override void OnCreate()
    {
    }

    protected override void OnDispose()
    {
    }

    protected override void OnExecute(melbeVo.IEvent evt)
    {
        string bunlde = Enum_Bundle.ui_bundle.ToString();
        melbeVo.CommonDataMgr.GetBundlePrefab(bunlde, "UI_Combo", (data) =>
        {
            UI_Combo ui = UGUItools.createCompByPrefab<UI_Combo>(data, UGUItools.RootCanvasGo_DOWN);
            mediator = new UI_ComboMediator(ui, NAME);
            ui.InitData(null);
            ui.transform.localRotation = Quaternion.Euler(Vector3.zero);
        });
    }
}
