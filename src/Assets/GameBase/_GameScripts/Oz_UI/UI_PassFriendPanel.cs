/*
 * Fills a list panel with one item per friend entry. InitData first destroys the list's existing
 * children and sets the title text from the current battle type. It then clones the itemGO
 * template under the list for each entry in PassFriendDataToUI and hands each clone its entry.
 * PassFriendDataToUI only carries that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using melbeVo;

namespace melbeVo
{
    public class UI_PassFriendPanel : ViewBasic
    {
        private Transform m_gridTrans;
        private Text m_titleTex;


        private GameObject m_itemGO;
        protected override void GameAwake()
        {
            m_titleTex = transform.FindChild("Text").GetComponent<Text>();
            m_gridTrans = transform.FindChild("list");
            m_itemGO = transform.FindChild("itemGO").gameObject;
        }
        protected override void GameStart()
        {
        }
        public override void InitData(IData data)
        {
            // With null or other data the list is still cleared and the title set, but no items
            // are created.
            PassFriendDataToUI ba = data as PassFriendDataToUI;
            UIHelper.DestroyAllChildren(m_gridTrans, string.Empty);
            // PVPChallenge battles use text 1127; every other battle type uses 217.
            m_titleTex.text = gameProxy().curBattleType == Enum_BattleType.PVPChallenge ? ConvertDataMgr.GetTextByID("1127") : ConvertDataMgr.GetTextByID("217");

            if (ba != null)
            {
                for (int i = 0; i < ba.passFriends.Count; i++)
                {

                    UI_PassFriendItem item = UGUItools.createCompByPrefab<UI_PassFriendItem>(m_itemGO, m_gridTrans.gameObject, true);
                    UIHelper.SetActive(true, item.gameObject);
                    item.InitData(ba.passFriends[i]);

                }
            }

        }

        /// <summary>
        /// The proxy is fetched from the facade on every call rather than cached.
        /// </summary>
        GameProxy gameProxy()
        { return (GameProxy)facade.GetProxy(GameCommand.NAME); }
        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
        }




    }
    public class PassFriendDataToUI : IData
    {
        public List<PassFriendItemDataToUI> passFriends = new List<PassFriendItemDataToUI>();
    }
}
