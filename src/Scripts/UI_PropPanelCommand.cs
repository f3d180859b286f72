/*
 * Opens the prop detail panel. The first execution loads the UI_PropDetialPanel prefab from the UI
 * bundle onto the lower root canvas and initializes it in the load callback. Later executions
 * reuse that instance and call InitData with the new item. Dispose destroys the panel.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// UI_PropPanelCommand.cs
    /// 道具详情界面
    /// </summary>
    public class UI_PropPanelCommand : CommandBasic
    {
        private GameObject m_canvas;
        UI_PropDetialPanel m_propDetial;
        public override void OnCreate() { }
        protected override void OnDispose()
        {
            // The panel exists only after the bundle callback has run, hence the null check.
            if (m_propDetial != null)
            {
                GameObject.Destroy(m_propDetial.gameObject);
            }
        }
        /// <summary>
        /// 命令的名字
        /// </summary>
        public static string NAME
        {
            get { return CMD_Enum.UI_PropPanel.ToString(); }
        }
        protected override void OnExecute(IEvent evt)
        {
            // Expects an object[] whose first element is a PropItemDataUI; anything else throws at
            // the cast.
            PropItemDataUI _itemData = (PropItemDataUI)((object[])evt.GetValue())[0];
            if (m_propDetial == null)
            {
                LoadUI(_itemData);
            }
            else
            {
                m_propDetial.InitData(_itemData);
            }
        }

        private void LoadUI(PropItemDataUI _data)
        {
            m_canvas = UGUItools.RootCanvasGo_DOWN;
            string _bundle = Enum_Bundle.ui_bundle.ToString();
            string _prefab = "UI_PropDetialPanel";

            CommonDataMgr.GetBundlePrefab(_bundle, _prefab, (obj) =>
            {
                // The instance is stored only when the asynchronous load finishes; until then
                // m_propDetial is still null.
                m_propDetial = UGUItools.createCompByPrefab<UI_PropDetialPanel>(obj, m_canvas, true, true);
                m_propDetial.InitData(_data);

            });
        }
    }
}
