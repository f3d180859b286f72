/*
 * Builds the task window. Awake localizes the title, wires the return button and the background
 * mask to one close handler, hides the template item and tells the home screen to hide its side
 * nodes. InitTaskData fills the scroll list from the task proxy's normal mission list. Closing
 * plays the close animation, restores the side nodes and deactivates the window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 任务界面: 标题, 关闭按钮, 任务列表 (每项可领奖)
    /// </summary>
    public class UI_Task : UI_CommonAni
    {
        private Text m_titleTex;
        private ScrollRect m_scroll;
        private GameObject m_itemGO;
        private UI_TaskLayout m_layout;

        protected override void GameAwake()
        {
            base.GameAwake();
            m_titleTex = m_uiTrans.FindChild("top/bg/Text").GetComponent<Text>();
            m_titleTex.text = ConvertDataMgr.GetTextByID("98", string.Empty);
            PrefabInPrefab.GetChild(m_uiTrans.FindChild("top/Return"), (obj) =>
            {
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = backBtn
                });
            });
            Transform center = m_uiTrans.FindChild("bg/center");
            m_scroll = center.FindChild("Scroll").GetComponent<ScrollRect>();
            m_itemGO = center.FindChild("Item").gameObject;
            m_itemGO.SetActive(false);
            // The mask and the return button share backBtn, so both obey the same close check.
            UIHelper.OnClick(backBtn, m_maskBtn);

            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, false }));
        }

        /// <summary>
        /// 按代理里的任务刷新列表
        /// </summary>
        public void InitTaskData()
        {
            if (m_layout == null)
            {
                // Before the first fill, any children already in the scroll content are destroyed.
                // The template item lives under center, not in the content, so it survives and can
                // serve as the layout's prefab.
                UIHelper.DestroyAllChildren(m_scroll.content);
                m_layout = m_scroll.content.gameObject.AddComponent<UI_TaskLayout>();
                m_layout.DoInit(new JLayoutConfig()
                {
                    prefab = m_itemGO.transform,
                    dir = GridLayoutGroup.Axis.Vertical,
                    cellSize = new Vector2(584, 120),
                    spacing = new Vector2(10, 10),
                    dirCellWidth = 1,
                    dirViewLen = 715f,
                    frameWorkCnt = 1,
                    progress = 0f,
                    bufHalfCnt = 1
                }, taskProxy().normalMissionItemList);
            }
            else
            {
                // Later calls only hand the proxy's current list to the existing layout.
                m_layout.RefreshDatas(taskProxy().normalMissionItemList);
            }
        }

        private void backBtn(GameObject go)
        {
            // Clicks are ignored while the home node does not allow closing.
            if (!UI_HomeNode.CanCloseClick())
            {
                return;
            }
            closeUI(() =>
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, true }));
                UIHelper.SetActive(false, gameObject);
            });
        }

        private UI_TaskProxy taskProxy()
        {
            // The proxy is looked up by the task command's name on every call rather than cached.
            return (UI_TaskProxy)facade.GetProxy(UI_TaskCommand.NAME);
        }
    }
}
