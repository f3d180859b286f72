/*
 * Runs the head picker popup: it builds one item per head in the head pool, tracks the selected id
 * and reports picks to the profile panel. It hides itself in awake and opens on
 * PlayerInfo_ShowChangeHead, which carries the selected id. Items are built only on the first
 * opening; later openings broadcast the selection with the skip flag set so existing items update
 * their highlight. Clicking an item selects it, clicking the selected item again closes the popup,
 * and each such click sends PlayerInfo_ChangeHeadOK with the selected id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PlayerInfoChangeHead : ViewBasic
    {
        private Transform _ui = null;
        private Transform _mask = null;

        private Transform m_Prefab = null;
        private Transform m_Content = null;
        /// <summary>
        /// Replaced in awake by the whole PlayerHeadVO table, keyed by the table's own keys.
        /// </summary>
        private Dictionary<string, PlayerHeadVO> headDic = new Dictionary<string, PlayerHeadVO>();

        /// <summary>
        /// Set by each ShowChangeHead event and compared as a string with item ids, which are head
        /// indexes as text.
        /// </summary>
        private string m_SelectedID;

        private ScrollRect _scrollRect;
        /// <summary>
        /// Set true once items are built and never reset, so later openings reuse them.
        /// </summary>
        private bool _haveData;

        protected override void GameAwake()
        {
            _ui = transform.FindChild("UI");
            _mask = transform.FindChild("Mask");

            m_Prefab = _ui.FindChild("HeadPrefab");
            m_Prefab.gameObject.SetActive(false);

            _scrollRect = _ui.FindChild("ScrollView").GetComponent<ScrollRect>();

            m_Content = _ui.FindChild("ScrollView/Viewport/Content");

            facade.AddEvent(Event_Enum.PlayerInfo_ShowChangeHead.ToString(), EventShowChangeHead);
            facade.AddEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), EventClickHeadItem);

            gameObject.SetActive(false);

            UIHelper.OnClick(OnClickMask, _mask.gameObject);

            headDic = DataBase.GetDataDictionary<PlayerHeadVO>();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PlayerInfo_ShowChangeHead.ToString(), EventShowChangeHead);
            facade.RemoveEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), EventClickHeadItem);
        }

        private void FillData()
        {
            if (!_haveData)
            {
                // Clears any children already under the content node before building.
                UIHelper.DestroyAllChildren(m_Content);
                foreach (var data in headDic)
                {
                    // Only heads whose isHeadPool is 1 are offered.
                    if (data.Value.isHeadPool != 1)
                        continue;
                    UI_PlayerInfoHeadItem itemcomp = m_Prefab.gameObject.createCompByPrefab<UI_PlayerInfoHeadItem>(
                        m_Content.gameObject, true);
                    itemcomp.name = "head_" + data.Value.id;
                    itemcomp.InitData(new UI_PlayerInfoHeadItem.PlayerInfoHeadItemInitData()
                    {
                        m_ID = data.Value.index.ToString(),
                        m_Selected = m_SelectedID.Equals(data.Value.index.ToString()) ? true : false
                    });
                }
                _haveData = true;
            }
            else
            {
                // With items already built, the skip flag true makes this class's handler ignore
                // the event while each item redraws its highlight for m_SelectedID.
                facade.DispatchEvent(new GameEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), m_SelectedID,
                    true));
            }
        }

        private void OniTweenUpdate(float val)
        {
            _scrollRect.horizontalScrollbar.value = val;
        }

        private bool EventShowChangeHead(object[] args)
        {
            // Events without exactly one argument are ignored and the popup stays closed.
            if (args == null || args.Length != 1)
                return true;

            m_SelectedID = (string) args[0];
            gameObject.SetActive(true);
            FillData();
            return true;
        }

        private bool EventClickHeadItem(object[] args)
        {
            if (args == null || args.Length != 2)
                return true;
            bool IsSkip = (bool)args[1];
            if (IsSkip)
            {
                return true;
            }
            string selectedid = (string) args[0];
            // Clicking the already selected head closes the popup; ChangeHeadOK is still sent
            // below with that same id.
            if (m_SelectedID.Equals(selectedid))
            {
                Exit();
            }
            else
            {
                m_SelectedID = selectedid;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.PlayerInfo_ChangeHeadOK.ToString(), m_SelectedID));
            return true;
        }

        /// <summary>
        /// Closing by the mask sends no ChangeHeadOK.
        /// </summary>
        private void OnClickMask(GameObject go)
        {
            Exit();
        }

        private void Exit()
        {
            StopCoroutine("IE_WaitRate");
            gameObject.SetActive(false);
        }
    }
}
