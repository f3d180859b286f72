/*
 * Builds the list of rows for one help topic. InitData clears the grid and, for each HelpVO in the
 * topic's itemList, creates a UI_GetTipItem from the itemGO template and gives it a
 * GetTipItemDataToUI. A record with a getTipId of zero or more is treated as a link, and its
 * level, pet flag and name come from the GetTipVO with that id; other records keep the defaults.
 * UI_HelpDetialPanel hosts this panel and calls InitData again each time it updates.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using melbeVo;

namespace melbeVo
{
    public class UI_GetTipPanel : ViewBasic
    {
        Transform m_uiTrans;
        Animator m_animator;
        bool _isShow;
        //item
        GameObject m_itemGO;
        Transform m_gridTrans;

        HelpPanelDataUI itemData;

        protected override void GameAwake()
        {
            this.m_uiTrans = transform.FindChild("UI");
            m_animator = GetComponent<Animator>();
            this.m_itemGO = m_uiTrans.FindChild("itemGO").gameObject;
            this.m_gridTrans = m_uiTrans.FindChild("bg/CenterScroll/Grid");
        }

        protected override void GameStart()
        {

        }

        void close()
        {
            if (!_isShow) return;
            _isShow = false;
            if (m_animator != null && m_animator.isInitialized)
            {                
                StartCoroutine(IE_DelayHide());
            }
            else
            {
                Facade.instance.RemoveCmd(UI_GetTipCommand.NAME);
                UIHelper.SetActive(false, this.gameObject);
            }
        }

        IEnumerator IE_DelayHide()
        {
            m_animator.SetTrigger("close");
            yield return new WaitForSeconds(0.2f);
            Facade.instance.RemoveCmd(UI_GetTipCommand.NAME);
            UIHelper.SetActive(false, this.gameObject);
        }

        public override void InitData(IData data)
        {
            itemData = data as HelpPanelDataUI;
            _isShow = true;
            List<HelpVO> itemList = itemData.itemList;
            // Clearing first lets repeated InitData calls replace the rows instead of adding to
            // them.
            UIHelper.DestroyAllChildren(m_gridTrans);
            for (int i = 0; i < itemList.Count; i++)
            {
                GetTipItemDataToUI getTipData = new GetTipItemDataToUI();
                // Example: getTipId 12 reads GetTipVO "12" for level, pet flag and name. getTipId
                // -1 is not a link, so it keeps openLv 1 and the HelpVO's own name, and its row
                // opens a description panel when clicked.
                getTipData.isCanEnterLink = itemList[i].getTipId < 0 ? false : true;
                getTipData.starNum = itemList[i].star;
                getTipData.getTipVO = itemList[i];
                getTipData.openLv = 1;
                getTipData.linkID = itemList[i].getTipId;
                getTipData.isPetLvLimit = false;
                if (getTipData.isCanEnterLink)
                {
                    GetTipVO tips = DataBase.GetData<GetTipVO>(itemList[i].getTipId.ToString());
                    getTipData.openLv = tips.level;
                    // isPet is read as a flag: any non-zero value makes the row check the pet's
                    // level instead of the player's.
                    getTipData.isPetLvLimit = tips.isPet == 0 ? false : true;
                    getTipData.nameID = tips.name;
                }
                else
                {
                    getTipData.nameID = getTipData.getTipVO.name;
                }
                UI_GetTipItem item = UGUItools.createCompByPrefab<UI_GetTipItem>(m_itemGO, m_gridTrans.gameObject, true,false);
                UIHelper.SetActive(true, item.gameObject);
                item.InitData(getTipData);
            }
        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }
    }
}
