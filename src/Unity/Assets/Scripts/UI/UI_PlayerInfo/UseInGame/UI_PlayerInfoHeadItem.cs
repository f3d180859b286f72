/*
 * Draws one head choice in the picker and keeps its highlight in step with the
 * PlayerInfo_ClickHeadItem event. Setup needs both awake and InitData, in either order: each sets
 * its flag and calls DoWork, which acts only once both have run. A click broadcasts this item's id
 * with the skip flag false, and every item, this one included, then highlights itself only when
 * its id matches.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    public class UI_PlayerInfoHeadItem : ViewBasic
    {
        private PlayerInfoHeadItemInitData m_Data;


        private bool m_Inited;
        private bool m_Awaked;

        private Transform m_Select = null;
        private Transform m_Head = null;

        protected override void GameAwake()
        {
            m_Head = transform.FindChild("HeadNode");
            m_Select = transform.FindChild("Select");
            m_Select.gameObject.SetActive(false);

            m_Awaked = true;
            DoWork();
        }

        protected override void GameStart()
        {
            UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked +=OnClickHead;
            facade.AddEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), EventClickHeadItem);
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), EventClickHeadItem);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            this.m_Data = data as PlayerInfoHeadItemInitData;
            m_Inited = true;
            DoWork();
        }

        private void DoWork()
        {
            if (!m_Inited || !m_Awaked)
                return;

            m_Select.gameObject.SetActive(m_Data.m_Selected);
            // The head table key is 100 plus the numeric id, so id "3" gives key "103"; the id
            // must parse as an integer or Convert.ToInt32 throws.
            PlayerHeadVO vo = DataBase.GetData<PlayerHeadVO>((100 + Convert.ToInt32(m_Data.m_ID)).ToString());

            UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab,
                (obj) =>
                {
                    UIHelper.CloneGo(m_Head, obj, 1f, true);
                });
        }

        private void OnClickHead(GameObject go)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.PlayerInfo_ClickHeadItem.ToString(), m_Data.m_ID, false));
        }
        private bool EventClickHeadItem(object[] args)
        {
            if (args == null || args.Length != 2)
                return true;
            string selectedid = (string) args[0];
            // The skip flag is not read here, so items update on real clicks and on the picker's
            // redraw broadcast alike.
            m_Data.m_Selected = m_Data.m_ID.Equals(selectedid) ? true : false;
            m_Select.gameObject.SetActive(m_Data.m_Selected);
            return true;
        }

        public class PlayerInfoHeadItemInitData : IData
        {
            public string m_ID;
            public bool m_Selected;
        }
    }
}
