/*
 * Opens the stage atlas screen. OnCreate registers the proxy under NAME, and the first execute
 * loads the UI prefab in a coroutine, builds the mediator and sends the atlas query whose reply
 * fills the view. Later executes reactivate the stored view and refresh it.
 */
using melbeVo;
using UnityEngine;


public class UI_StageAtlasCommand : CommandBasic
{

    public UI_StageAtlasCommand() {
    }
    public static string NAME
    {
        get { return CMD_Enum.UI_StageAtlas.ToString(); }

    }

    private UI_StageAtlas _ui;
    public override void OnCreate() {

        proxy = new UI_StageAtlasProxy(NAME);
    }
    protected override void OnDispose() {

    }
    protected override void OnExecute(IEvent evt)
    {
        if (_ui == null)
        {
            AssetBundles.AssetBundleManager.StartCoroutine(LoadUI());
        }
        else
        {
            // Reuse path: the view is redrawn with InitData(null) and no new query is sent.
            UIHelper.SetActive(true, _ui.gameObject);
            _ui.InitData(null);
        }
    }

    private System.Collections.IEnumerator LoadUI() {
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();
        yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_StageAtlas", (obj) => {
            UI_StageAtlas ui = UGUItools.createCompByPrefab<UI_StageAtlas>(obj, UGUItools.RootCanvasGo_DOWN, true, true);
            mediator = new UI_StageAtlasMediator(ui, NAME);
            _ui = ui;

            C2S_QUERY_STAGE_ATLAS_REQ req = new C2S_QUERY_STAGE_ATLAS_REQ();
            req.execute();
            ui.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }));
    }
}
