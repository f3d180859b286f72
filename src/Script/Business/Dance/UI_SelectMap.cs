/*
 * Map picker for team dance: it lists selectable maps, keeps one selection, and then either
 * creates or joins a team for it. InitData rebuilds one UI_SelectMapItem card for each map that
 * has drop info. Clicking a card raises Team_SelectOneMap, which this view handles by clearing the
 * highlight on every other card. The two toggles write the invite mode into the static
 * UI_SelectMapProxy.inviteType. Create and quick-join both run toYesBtn, which validates the
 * selection and, on closing, dispatches Team_SelectMapOK with the entry type and the chosen map.
 */
using AssetBundles;
using proto;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 组队购买舞台
    /// </summary>
    public class UI_SelectMap : UI_CommonAni
    {
        private GameObject m_itemGO;
        private Transform m_gridTrans;
        private SelectMapItemDataUI m_curSelectMap;
        private GameObject m_closeBtn;
        private SelectMapDataUI m_mapDataUI;
        private Text m_selectTex;
        private Text m_countTex;
        private Text m_teamTip;
        private Text m_allPeopleTex;
        private Text m_justInviteTex;
        private Toggle m_allPeopleToggle;

        private Toggle m_justInviteToggle;
        private Enum_CheckMapEnterType enterType;
        private List<UI_SelectMapItem> m_mapList = new List<UI_SelectMapItem>();
        /// <summary>
        /// Runs during GameAwake after base.GameAwake(); every lookup is relative to m_uiTrans. The
        /// button children are filled through PrefabInPrefab callbacks, and the texts come from the
        /// text table by ID.
        /// </summary>
        private void initUI()
        {
            m_itemGO = m_uiTrans.FindChild("bgMaskBtn/type2_item").gameObject;
            m_countTex = m_uiTrans.FindChild("bgMaskBtn/count").GetComponent<Text>();
            PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/CloseBtn"), delegate(GameObject obj)
            {
                m_closeBtn = obj;
            });
            PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/CreateTeamBtn"), delegate(GameObject obj)
            {
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = ToCreateTeam,
                    text = "创建队伍"
                });
            });
            PrefabInPrefab.GetChild(m_uiTrans.FindChild("bgMaskBtn/JoinBtn"), delegate(GameObject obj)
            {
                UIHelper.FillCommonBtn(obj, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = ToJoinTeam,
                    text = "快速加入"
                });
            });
            m_gridTrans = m_uiTrans.FindChild("bgMaskBtn/CenterScroll/Viewport/Content");
            m_selectTex = m_uiTrans.FindChild("bgMaskBtn/selectMap/Text").GetComponent<Text>();
            m_selectTex.text = ConvertDataMgr.GetTextByID("375",string.Empty);

            m_teamTip = m_uiTrans.FindChild("bgMaskBtn/teamTip").GetComponent<Text>();
            m_allPeopleToggle = m_teamTip.transform.FindChild("all").GetComponent<Toggle>();
            m_justInviteToggle = m_teamTip.transform.FindChild("justInvite").GetComponent<Toggle>();
            m_allPeopleTex = m_allPeopleToggle.transform.FindChild("Label").GetComponent<Text>();
            m_justInviteTex = m_justInviteToggle.transform.FindChild("Label").GetComponent<Text>();
            m_teamTip.text = ConvertDataMgr.GetTextByID("1305", string.Empty);
            m_allPeopleTex.text = ConvertDataMgr.GetTextByID("1306", string.Empty);
            m_justInviteTex.text = ConvertDataMgr.GetTextByID("1307", string.Empty);
            // Each toggle maps its on/off state to one invite type. "all" on or "justInvite" off
            // gives AllPeople, and the other two states give JustInvite, so whichever toggle fires
            // last decides.
            m_allPeopleToggle.onValueChanged.AddListener(allPeopleToggle);
            m_justInviteToggle.onValueChanged.AddListener(justInviteToggle);
            UI_SelectMapProxy.inviteType = Enum_InviteType.AllPeople;
            m_allPeopleToggle.isOn = true;
        }

        private void allPeopleToggle(bool is_show = true)
        {
            if (is_show)
            {
                UI_SelectMapProxy.inviteType = Enum_InviteType.AllPeople;
            }else
            {
              UI_SelectMapProxy.inviteType = Enum_InviteType.JustInvite;
            }
        }

        private void justInviteToggle(bool is_show = true)
        {
            if (is_show)
            {
                UI_SelectMapProxy.inviteType = Enum_InviteType.JustInvite;
            }
            else
            {
                UI_SelectMapProxy.inviteType = Enum_InviteType.AllPeople;
            }
        }

        protected override void GameAwake()
        {
            base.GameAwake();
            initUI();
        }

        protected override void GameStart()
        {
            // Registered on start and removed in GameOnDestroy, so card clicks stop reaching this
            // handler once the view is destroyed.
            Facade.instance.AddEvent(Event_Enum.Team_SelectOneMap.ToString(), SelectOneMap);
            UIHelper.OnClick(HandleClick,m_closeBtn);

        }
        protected override void GameOnDestroy()
        {
            Facade.instance.RemoveEvent(Event_Enum.Team_SelectOneMap.ToString(), SelectOneMap);
        }

        private Boolean SelectOneMap(params object[] args)
        {
            // args[0] is the clicked card's data. Cards whose map id differs lose their highlight;
            // the clicked card lights its own.
            m_curSelectMap = (SelectMapItemDataUI)args[0];
            for (int i = 0; i < m_mapList.Count; i++)
            {
                if (!m_mapList[i].m_itemDataUI.showMap.id.Equals(m_curSelectMap.showMap.id))
                {
                    m_mapList[i].ResetMapState();

                }
              
            }
            return true;
        }

        public override void InitData(IData data)
        {
            UIHelper.SetActive(true, gameObject);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            m_mapDataUI = (data as SelectMapDataUI);
            m_curSelectMap = null;
            // Setting isOn fires onValueChanged only when the value changes, so
            // allPeopleToggle(true) is also called to force AllPeople when the toggles already
            // held these values.
            m_allPeopleToggle.isOn = true;
            m_justInviteToggle.isOn = false;
            allPeopleToggle(true);
            UIHelper.SetActive(true, m_teamTip.gameObject);
            // The count text is "rest/total" inserted into text 1078, e.g. 3 left of 5 gives
            // "3/5".
            string countStr = m_mapDataUI.restCount + "/" + m_mapDataUI.totalCount;
            m_countTex.text = ConvertDataMgr.GetTextByID("1078", countStr);
            // Old cards are destroyed and the list is cleared before rebuilding, so m_mapList
            // holds only this call's cards.
            UIHelper.DestroyAllChildren(m_gridTrans);
            m_mapList.Clear();
            for (int i = 0; i < m_mapDataUI.items.Count; i++)
            {
                // Maps without dropShow get no card. Names keep the source index, so if the second
                // map is skipped the cards are map0 and map2.
                if (!string.IsNullOrEmpty(m_mapDataUI.items[i].showMap.dropShow))
                {
                    UI_SelectMapItem go = createOneCard(m_mapDataUI.items[i], m_gridTrans.gameObject);
                    go.name = "map" + i;
                    m_mapList.Add(go);
                }
               
            }
        }

        public UI_SelectMapItem createOneCard(SelectMapItemDataUI _item_data, GameObject parent)
        {
            // Clones the template found at bgMaskBtn/type2_item under the grid, activates it,
            // fills it, and resets its scale to one after parenting.
            UI_SelectMapItem _item= UIHelper.CreateOnePrefab<UI_SelectMapItem>(m_itemGO, parent);
            UIHelper.SetActive(true, _item.gameObject);
            _item.InitData(_item_data);
            _item.transform.localScale = Vector3.one;
            return _item;
        }

        private void ToCreateTeam(GameObject go)
        {
            enterType = Enum_CheckMapEnterType.FromCreate;
            toYesBtn();
        }
        private void ToJoinTeam(GameObject go)
        {
            enterType = Enum_CheckMapEnterType.FromJoin;
            toYesBtn();
        }

        private void toYesBtn()
        {
            // Checks run in order: a selection exists, the player's level meets the map's lvLimit,
            // and that map's own restCount is above zero. The first failure shows its message and
            // stops.
            if (m_curSelectMap == null)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("376",string.Empty), null);
                return;
            }
            if (m_curSelectMap.showMap.lvLimit > GameProxy.m_PlayerInfo.playervo.lev)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("970", string.Empty), null);
                return;
            }
            if (m_curSelectMap.restCount <= 0)
            {

                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("226", string.Empty), null);
                               
                return;
            }
          
            // The dispatch happens inside the close callback and is followed by deactivation;
            // m_curSelectMap is read when the callback runs.
            closeUI(delegate
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Team_SelectMapOK.ToString(), enterType,m_curSelectMap));
                UIHelper.SetActive(false, gameObject);
            },0.2f);
        }
        private void HandleClick(GameObject go)
        {
            if (go == m_closeBtn)
            {
                closeUI(delegate
                {
                    UIHelper.SetActive(false, gameObject);
                    // Closing the picker also leaves team dance when its command is registered,
                    // then dispatches the common dance scene event with true.
                    if (Facade.instance.HasCmd(TeamDanceCommond.NAME))
                    {
                        Facade.instance.RemoveCmd(TeamDanceCommond.NAME);
                        facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_Leave.ToString()));
                    }

                    facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(),true));
                }, 0.2f);
            }
        }

        protected override void GameUpdate()
        {
        }
    }
}
