/*
 * Opens the sign-in panel. Creating the command makes the proxy, which builds the day list.
 * Executing it loads the UI_SignIn prefab from the UI bundle in a coroutine, then creates the view
 * and its mediator, binds the data and hides the home UI.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;
using melbeVo;

public class UI_SignInCommand : CommandBasic
{
    public static new string NAME { get { return CMD_Enum.UI_SignIn.ToString(); } }

    #region implement abstract methods

    public override void OnCreate()
    {
        proxy = new UI_SignInProxy(NAME);
    }

    protected override void OnDispose()
    {
    }

    protected override void OnExecute(IEvent evt)
    {
        // The coroutine runs on AssetBundleManager, so the sound below plays before the prefab has
        // loaded.
        AssetBundleManager.StartCoroutine(LoadUI());

        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
    }

    IEnumerator LoadUI()
    {
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();

        yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_SignIn", (obj) =>
        {
            UI_SignIn iView = UGUItools.createCompByPrefab<UI_SignIn>(obj, GameConfig.CANVAS.gameObject, true);
            mediator = new UI_SignInMediator(iView, NAME);

            // The view reads the proxy's static list, so no data object is passed.
            iView.InitData(null);

            iView.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // Hides the home UI while the panel is open; the panel's close handler sends the
            // matching show event.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
        }));
    }
    #endregion

}
