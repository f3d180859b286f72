/*
 * Opens the egg panel for an egg type taken from the triggering event. The first execute loads the
 * UI_OpenEgg prefab from the UI bundle asynchronously, places it under the game canvas and
 * initializes it in the load callback. Later executes reuse the cached panel, reactivating it and
 * passing fresh data. Disposal destroys the panel's game object if one was created.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_OpenEggCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_OpenEggPanel.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_OpenEggProxy(_NAME);
        }

        protected override void OnDispose()
        {
            if (m_openEggPanel != null)
                Object.Destroy(m_openEggPanel.gameObject);
        }

        private GameObject m_canvas;
        private UI_OpenEgg m_openEggPanel;
        protected override void OnExecute(IEvent evt)
        {
            // The event value is an object array whose first element is unboxed as an int and
            // converted to the egg type.
            Enum_EggType eggType = (Enum_EggType)(int)((object[])evt.GetValue())[0];

            OpenEggDataUI data = new OpenEggDataUI();
            data.eggType = eggType;

            if (m_openEggPanel == null)
            {
                LoadUI(data);
            }
            else
            {
                UIHelper.SetActive(true, m_openEggPanel.gameObject);
                m_openEggPanel.InitData(data);
            }
        }

        void LoadUI(OpenEggDataUI eggData)
        {
            m_canvas = GameConfig.CANVAS.gameObject;
            string bundle = Enum_Bundle.ui_bundle.ToString();
            // The panel field is assigned only in this callback, so it stays null until the prefab
            // has loaded; the captured eggData is applied once the component exists.
            CommonDataMgr.GetBundlePrefab(bundle,"UI_OpenEgg", (obj) =>
            {
                m_openEggPanel = UGUItools.createCompByPrefab<UI_OpenEgg>(obj, m_canvas);
                m_openEggPanel.InitData(eggData);
            });
        }

    }
}
