/*
 * Opens the help screen: running the command clears the player's stored back-to data and starts a
 * coroutine that loads the UI_HelpPanel prefab from the UI bundle. The coroutine then places the
 * panel on GameConfig.CANVAS and binds a UI_GetTipMediator to it. OnCreate builds the
 * UI_GetTipProxy, which prepares the grouped help data that the panel reads while it wakes. When
 * the static UI_GetTipProxy.initHelpData holds an entry point, the command resolves it and
 * dispatches HelpItem_Enter so the screen opens straight on that help topic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_GetTipCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {                
                return CMD_Enum.UI_GetTipPanel.ToString();
            }
        }

        protected override void OnExecute(IEvent evt)
        {
            AssetBundles.AssetBundleManager.StartCoroutine(LoadUI(), string.Empty);
            //重置
            GameProxy.m_PlayerInfo.m_backToData = null;
        }

        private UI_GetTipProxy getTipProxy()
        {
            return (UI_GetTipProxy)Facade.instance.GetProxy(NAME);
        }

        public override void OnCreate()
        {
            proxy = new UI_GetTipProxy(NAME);
        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(UI_HelpDescribePanelCommand.NAME);
        }

        IEnumerator LoadUI()
        {
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();

            yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_HelpPanel", (GameObject obj) =>
            {
                UI_HelpPanel m_uiView = UGUItools.createCompByPrefab<UI_HelpPanel>(obj, GameConfig.CANVAS.gameObject,true,true);
                // The panel is given no data here because it reads its topic list from the proxy
                // during its own wake-up.
                m_uiView.InitData(null);
                mediator = new UI_GetTipMediator(m_uiView, _NAME);
                m_uiView.transform.localRotation = Quaternion.Euler(Vector3.zero);
                // GetInitHelpData fills initHelpData.data from the title whose id matches; if none
                // matches, data keeps whatever it held and that value is what the event carries.
                if (UI_GetTipProxy.initHelpData != null)
                {
                    getTipProxy().GetInitHelpData();
                    facade.DispatchEvent(new GameEvent(Event_Enum.HelpItem_Enter.ToString(), UI_GetTipProxy.initHelpData.data));
                }
                UIHelper.SetActive(true, m_uiView.gameObject);
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                // The false argument asks the home screen nodes to hide while help is open;
                // UI_HelpPanel sends true when it closes.
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            }));
        }
    }

    public class InitHelpData : IData
    {
        public int id;
        public HelpPanelDataUI data;
    }
}
