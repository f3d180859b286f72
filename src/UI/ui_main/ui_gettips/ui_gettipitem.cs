/*
 * Shows one way to obtain something inside a help topic: a name, a star rating and a go button
 * drawn either normal or grayed. InitData fills the texts and stars, then decides the lock by
 * comparing the row's required level with the pet's level or the player's level, depending on
 * isPetLvLimit. Clicking the button jumps through the linked feature or opens a description panel.
 * When the row is locked, the click instead shows a message naming the required level.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
namespace melbeVo
{
    public class UI_GetTipItem : ViewBasic
    {
        //父级父类
        Transform m_parentTrans;
        //名称
        Text m_nameTex;
        //去获取按钮
        GameObject m_goBtn;
        //可用状态
        GameObject m_normalGO;
        //置灰状态
        GameObject m_grayGO;
        //可用文本
        Text m_normalGoTex;
        //置灰文本
        Text m_grayGoTex;

        /// <summary>
        /// Set by InitData; the click path reads it without a null check, so a row must be
        /// initialised before its button is pressed.
        /// </summary>
        GetTipItemDataToUI itemData;

        //默认可以跳转
        bool is_can_go=true;

        protected override void GameAwake()
        {
            this.m_parentTrans = transform.FindChild("parent");
            this.m_nameTex = transform.FindChild("name").GetComponent<Text>();
            this.m_goBtn = transform.FindChild("goBtn").gameObject;
            this.m_normalGO = m_goBtn.transform.FindChild("normal").gameObject;
            this.m_grayGO = m_goBtn.transform.FindChild("gray").gameObject;
            this.m_normalGoTex = m_normalGO.transform.FindChild("Text").GetComponent<Text>();
            this.m_grayGoTex = m_grayGO.transform.FindChild("Text").GetComponent<Text>();
        }

        protected override void GameStart()
        {
            UIHelper.OnClick(handleClick, this.m_goBtn);
        }

        private void handleClick(GameObject go)
        {
            if (go == m_goBtn)
            {
                checkIsCanGoTo();
            }
        }

        private void checkIsCanClick()
        {
            // Example: openLv 10 with a player at level 8 gives 10 > 8, so the row is locked and
            // drawn gray; at level 10 or above it stays enabled. With no data the row stays
            // enabled, and the flag is only ever lowered here from its starting value of true.
            if (itemData != null)
            {
                if (itemData.isPetLvLimit)
                {
                    if (itemData.openLv > GameProxy.m_PlayerInfo.playervo.pet.lev)
                    {
                        is_can_go = false;
                    }
                }
                else
                {
                    if (itemData.openLv > GameProxy.m_PlayerInfo.playervo.lev)
                    {
                        is_can_go = false;
                    }                    
                }
            }
            if (is_can_go)
            {
                UIHelper.SetActive(true,m_normalGO);
                UIHelper.SetActive(false, m_grayGO);
                
            }
            else
            {
                UIHelper.SetActive(false, m_normalGO);
                UIHelper.SetActive(true, m_grayGO);
            }
        }

        /// <summary>
        /// 检查跳转
        /// </summary>
        private void checkIsCanGoTo()
        {
            if (is_can_go)
            {
                // A linked row shows the home nodes again and hands its data to the GetTip_Enter
                // listener. An unlinked row treats desc1 as the number of an Enum_DescribeType and
                // opens that description.
                if (itemData.isCanEnterLink)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                    facade.DispatchEvent(new GameEvent(Event_Enum.GetTip_Enter.ToString(), itemData));
                }
                else
                {
                    CommonDataMgr.RegisterHelpDescribePanel((Enum_DescribeType)Convert.ToInt32(itemData.getTipVO.desc1));
                }
            }
            else
            {
                ShowLockMsg(itemData.openLv);
            }
        }

        private void ShowLockMsg(int _openlv)
        {
            // A negative level has no number to show, so the generic text 33 is used instead of a
            // level message.
            if (_openlv < 0)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33", string.Empty), null);
                return;
            }
            // Text 1121 is used for pet-level locks and 357 for player-level locks, each filled
            // with the required level.
            if (itemData.isPetLvLimit)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1121", _openlv.ToString()), null);
            }
            else
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("357", _openlv.ToString()), null);
            }
        }

        public override void InitData(IData data)
        {
            this.itemData = data as GetTipItemDataToUI;
            // nameID comes either from the GetTipVO record or, for unlinked rows, from the HelpVO
            // name.
            this.m_nameTex.text = ConvertDataMgr.GetTextByID(itemData.nameID, string.Empty);
            this.m_normalGoTex.text = ConvertDataMgr.GetTextByID("216", string.Empty);
            this.m_grayGoTex.text= ConvertDataMgr.GetTextByID("216", string.Empty);
            UIHelper.SetItemStars(m_parentTrans, itemData.starNum, UIHelper.Enum_StarUseType.Normal, null);
            checkIsCanClick();
        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {

        }
    }
    //GetTip内容传入
    public class GetTipItemDataToUI : IData
    {
        /// <summary>
        /// Filled by UI_GetTipPanel.InitData: linkID copies the HelpVO getTipId, and isCanEnterLink
        /// is true when that id is zero or above.
        /// </summary>
        public HelpVO getTipVO;
        public int starNum;
        public bool isCanEnterLink;
        public bool isPetLvLimit;
        public int openLv;                        //等级
        public string nameID;                     //名称id
        public int linkID;
    }
}
