/*
 * A titled scroll list of UI_DanceTargetItem rows. InitData sets the title and passes the item
 * list to createItems. On first use, createItems loads the row prefab from the UI bundle; it then
 * builds the rows or refreshes the existing ones. Row objects are created only while m_itemList is
 * empty, and later calls reuse them by index, so the first list fixes how many rows exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_DanceTargetScroll : ViewBasic
    {
        private Text m_nameTex;

        private ScrollRect m_scroll;

        private Transform m_gridTrans;

        /// <summary>
        /// Cached row prefab; it stays null until the bundle-load callback assigns it.
        /// </summary>
        private GameObject m_itemGO;

        private DanceTargetScrollDataUI m_scrollData = new DanceTargetScrollDataUI();

        private List<UI_DanceTargetItem> m_itemList = new List<UI_DanceTargetItem>();
        #region 基础方法

        protected override void GameAwake()
        {
            m_nameTex = transform.FindChild("name").GetComponent<Text>();
            m_scroll = transform.FindChild("Scroll View").GetComponent<ScrollRect>();
            m_gridTrans = m_scroll.transform.FindChild("Viewport/Content");
        }

        protected override void GameStart()
        {
            
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            m_scrollData = data as DanceTargetScrollDataUI;
         
            m_nameTex.text = m_scrollData.name;
         
            createItems(m_scrollData.targetItemDatas);
        }

        public void createItems(List<DanceTargetItemDataUI> item_list)
        {
            if (m_itemGO == null)
            {
                // If createItems runs again before this callback has set m_itemGO, a second load
                // is requested, and each callback builds from its own list.
                CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_DanceTargetItem", (obj) =>
                {
                    m_itemGO = obj;
                    createItem(item_list);
                });
            }
            else
            {
                createItem(item_list);
            }
        }

        void createItem(List<DanceTargetItemDataUI> item_list)
        {
            if (m_itemList.Count == 0)
            {
                // Clears any existing children under Content, then instantiates one row per item.
                UIHelper.DestroyAllChildren(m_gridTrans);
                for (int i = 0; i < item_list.Count; i++)
                {
                    UI_DanceTargetItem itemScript = UGUItools.createCompByPrefab<UI_DanceTargetItem>(m_itemGO, m_gridTrans.gameObject, true);
                    itemScript.InitData(item_list[i]);
                    // Resets each new row's local rotation to zero after it is parented.
                    itemScript.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    m_itemList.Add(itemScript);
                }
            }
            else
            {
                // The refresh path indexes m_itemList by the new list's positions, so item_list
                // must not be longer than the existing rows.
                for (int i = 0; i < item_list.Count; i++)
                {
                    m_itemList[i].InitData(item_list[i]);
                }
            }
        }

        public void UpdateItems(List<DanceTargetItemDataUI> item_list)
        {
            // This loop follows the existing rows instead, so item_list must have at least as many
            // entries as there are rows; any extra entries are ignored.
            for (int i = 0; i < m_itemList.Count; i++)
            {
                m_itemList[i].InitData(item_list[i]);
            }
        }

 	    protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }

        #endregion
    }

    public class DanceTargetScrollDataUI : IData
    {
        public string name;
        public List<DanceTargetItemDataUI> targetItemDatas;

        public bool isSelf;
    }

}
