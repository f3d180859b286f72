/*
 * Defines one reward entry (player, gold amount, dropped items) and the row view that shows it.
 * The row shows a lucky marker, the player's head filled from the player data, and one card per
 * drop loaded from the UI_BattleResultCardItem prefab. Child lookups happen in InitData, so the
 * row's fields are set only after InitData receives non-null data.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
	public class RedRewardItemDataUI:IData
	{
		public DanceRankPlayerItemDataUI playerData;
		public int goldNum;
        /// <summary>
        /// Starts as an empty list, so the row's count check skips card loading when no drops were
        /// added.
        /// </summary>
        public System.Collections.Generic.List<dropData>  dropDatas = new System.Collections.Generic.List<dropData> ();
		public RedRewardItemDataUI ()
		{
		}
	}

    public class UI_RedPacketRewardItem : ViewBasic
    {
        private Transform m_playerParentTrans;
        private Transform m_dropItemTrans;
        private Transform m_muchTrans;

        #region Overrides

        protected override void GameAwake()
        {
        }

        public override void InitData(IData data){
            UIHelper.SetActive (true, this.gameObject);
            base.InitData (data);
            // The row is made active before this check, so null data still shows an unfilled row.
            if (data == null) return;
            m_playerParentTrans = this.transform.FindChild ("player");
            m_dropItemTrans = this.transform.FindChild ("card");
            m_muchTrans = this.transform.FindChild ("much");

            var _data = data as RedRewardItemDataUI;
            if (_data != null) {

				// playerData must be set; a null value throws here before the head or the cards
				// are filled.
				if (_data.playerData.isLucky) {
                    UIHelper.SetActive(true, m_muchTrans.gameObject);
                    m_muchTrans.FindChild("text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("797");
                } else
                {
                    UIHelper.SetActive(false, m_muchTrans.gameObject);
                }
                PrefabInPrefab.GetChild(m_playerParentTrans, obj =>
                {


                    UIHelper.FillPlayerHead(obj, new UIHelper.FillPlayerHeadData()
                    {
                        sex = _data.playerData.sex,
                        lev = _data.playerData.curLV,
                        nickname = _data.playerData.playerName,
                        headurl=_data.playerData.playerAvatar,
                    });

                });

                if (_data.dropDatas != null && _data.dropDatas.Count > 0)
                {
                    // Cards are created under "card" only after the prefab loads, one per drop in
                    // dropDatas order.
                    CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultCardItem", obj => {
                        for (int i = 0; i < _data.dropDatas.Count; i++) {
                            var temp = UGUItools.createCompByPrefab<UI_BattleResultCardItem> (obj, m_dropItemTrans.gameObject, true, false);
                            temp.InitData (_data.dropDatas[i], true, false);
							temp.changeLayer ();
                        }
                    });
                }
            }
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


        #endregion
    }
}
