/*
 * One card in the map picker: it shows the map's name, level requirement and background prefab,
 * plus a highlight when selected. A click broadcasts Team_SelectOneMap with the card's data and
 * lights its own highlight. UI_SelectMap responds by calling ResetMapState on the other cards.
 */
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_SelectMapItem : ViewBasic
    {
        protected override void GameAwake()
        {
         
        }
        private Text m_nameTex;
        /// <summary>
        /// Public so that the picker can compare showMap.id across cards.
        /// </summary>
        public SelectMapItemDataUI m_itemDataUI;

        private Transform m_bgParentTrans;

        private Transform m_selectTrans;

        private Text m_lvTex;


        /// <summary>
        /// Runs from InitData rather than GameAwake, so child lookups and the click listener are
        /// set up when the data arrives; the highlight starts off.
        /// </summary>
        private void initUI()
        {
            m_nameTex = transform.FindChild("name").GetComponent<Text>();
            m_bgParentTrans = transform.FindChild("bgParent");
            m_lvTex = transform.FindChild("lv").GetComponent<Text>();
            m_selectTrans = transform.FindChild("selectbg");
            UIHelper.SetActive(false, m_selectTrans.gameObject);
            UGUIBtnListener.Get2(gameObject, true, handleClick);
        }


        public void ResetMapState()
        {
            UIHelper.SetActive(false, m_selectTrans.gameObject);
        }

        private void handleClick(GameObject go)
        {
            if (go == gameObject)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Team_SelectOneMap.ToString(), m_itemDataUI));
                UIHelper.SetActive(true, m_selectTrans.gameObject);
                UI_GameGuider.CheckUIGameGuider("10029");
            }
        }

        public override void InitData(IData data)
        {
            initUI();
            SelectMapItemDataUI mapItem = (data as SelectMapItemDataUI);
            m_itemDataUI = mapItem;
            m_nameTex.text = ConvertDataMgr.GetTextByID(mapItem.showMap.name.ToString(),string.Empty);
            // The level text is text 342 with lvLimit inserted; the background comes from
            // bundle1/prefab1 under bgParent.
            m_lvTex.text = ConvertDataMgr.GetTextByID("342", mapItem.showMap.lvLimit.ToString());
            string[] actionGroup = UIHelper.StringToTArray<string>(mapItem.showMap.dropShow.ToString(), ',');
            CommonDataMgr.createPrefab(m_bgParentTrans.gameObject,mapItem.showMap.bundle1,mapItem.showMap.prefab1,null,true);
        }

        protected override void GameStart()
        {
         
        }

        protected override void GameUpdate()
        {
          
        }

        protected override void GameOnDestroy()
        {
          
        }

      
    }
}
