/*
 * Holds the data objects for the title screen and the command that opens it. PetTitleDataUI
 * carries the filtered row list that UI_PetTitleProxy builds, and each PetTitleItemDataUI is one
 * row handed to the layout. On its first execute the command starts a coroutine that loads the
 * UI_PetTitle prefab from the UI bundle and places it under the lower root canvas. The same
 * coroutine creates the mediator for the panel. Later executes only reactivate the panel that was
 * already loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace melbeVo
{
    public class PetTitleDataUI : IData
    {
        /// <summary>
        /// Position of the InUse title within the filtered row list, as set by the proxy.
        /// </summary>
        public int curOpenIndex = 0;
        /// <summary>
        /// Number of titles that are not NotOpen, which is the same as the number of rows.
        /// </summary>
        public int canShowCount = 0;
        public List<PetTitleItemDataUI> petTitleData = new List<PetTitleItemDataUI>();
    }
    public class PetTitleItemDataUI : IJLayoutItemData
    {
        public int index;
        public TitleVO titleVO;
        public Enum_PetTitleState titleState;
        /// <summary>
        /// The proxy leaves this null on every row except the NotGet row.
        /// </summary>
        public List<proto.Res> resList = new List<proto.Res>();//解锁满足条件的阶位升级道具
    }
    public class MedalItemDataUI : IData
    {
        public string id;
        public int num;
    }
    public class UI_PetTitleCommand : CommandBasic
    {
        public static string NAME
        {
            // Key shared by the command, the proxy and the mediator's proxy lookup.
            get { return CMD_Enum.UI_PetTitle.ToString(); }
        }
        private UI_PetTitle petTitlePanel;
        protected override void OnExecute(IEvent evt)
        {
            if (petTitlePanel == null)
            {
                AssetBundles.AssetBundleManager.StartCoroutine(LoadUI());
            }
            else
            {
                UIHelper.SetActive(true, ((Component)petTitlePanel).gameObject);
            }
            // The interface sound plays on both the load path and the reactivate path.
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }
        public override void  OnCreate()
        {
            // Registers the proxy under NAME, which is the key the mediator uses to fetch it.
            proxy = new UI_PetTitleProxy(NAME);    
        }
        private UI_PetTitleProxy titleProxy()
        {
            return (UI_PetTitleProxy)Facade.instance.GetProxy(NAME);
        }
        protected override void OnDispose()
        {
        }
        private IEnumerator LoadUI()
        {
            GameObject m_front = UGUItools.RootCanvasGo_DOWN.gameObject;
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            yield return AssetBundles.AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_PetTitle", (obj) =>
            {
                // The panel instance is stored only after the prefab load callback runs.
                UI_PetTitle comp = UGUItools.createCompByPrefab<UI_PetTitle>(obj, m_front, true, true);
                this.mediator = new UI_PetTitleMediator(comp, _NAME);
                // Clears any rotation so the panel sits flat on the canvas.
                comp.transform.localRotation = Quaternion.Euler(Vector3.zero);
                this.petTitlePanel = comp;
            }));
        }
    }
}
