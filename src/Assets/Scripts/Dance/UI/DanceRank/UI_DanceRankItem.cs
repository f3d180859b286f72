/*
 * Renders one row of a dance ranking. InitData takes a DanceRankItemDataUI, writes the total and
 * tag scores, tints the background for the first-placed player, rebuilds the reward strip and
 * fills the embedded player head. Rewards are cloned from a template child into a separate parent,
 * one UI_DanceRankResultItem per drop. That parent is emptied first, so a reused row never keeps
 * its old rewards.
 */
using System.Collections.Generic;
using proto;
using UnityEngine.UI;
using UnityEngine;

namespace melbeVo
{
    public class UI_DanceRankItem : ViewBasic
    {
        Transform           m_playerParentTrans;
        Text                m_totalScoreTex;
        Text                m_tagScoreTex;
        Transform           m_rewardTrans;
        Image               m_bgImage;
        /// <summary>
        /// Template for reward entries; createItem clones it and does not fill it.
        /// </summary>
        GameObject          _resultGO;
        protected override void GameAwake()
        {
            m_playerParentTrans = transform.FindChild("player");
            m_totalScoreTex = transform.FindChild("totalScore").GetComponent<Text>();
            m_tagScoreTex = transform.FindChild("tagScore").GetComponent<Text>();
            m_rewardTrans = transform.FindChild("parent");
            m_bgImage = gameObject.GetComponent<Image>();
            _resultGO = transform.FindChild("itemGO").gameObject;
        }

        protected override void GameStart()
        {
        }


        public override void InitData(IData data)
        {
            UIHelper.SetActive(true, gameObject);
            // A payload of any other type leaves the row active but unfilled.
            DanceRankItemDataUI _data = data as DanceRankItemDataUI;
            if (_data != null)
            {
                m_totalScoreTex.text = _data.totalScore.ToString();
                m_tagScoreTex.text = _data.tagScore.ToString();
                if (_data.playerData.isFirst)
                {
                    m_bgImage.color = new Color32(249, 192, 51, 255);
                }
                createItem(_data.dropDatas);
                // The head widget is filled inside the callback that receives the nested prefab
                // under the player child.
                PrefabInPrefab.GetChild(m_playerParentTrans, (GameObject obj) =>
                {
                    UIHelper.FillPlayerHead(obj, new UIHelper.FillPlayerHeadData()
                    {
                        sex = _data.playerData.sex,
                        lev = _data.playerData.curLV,
                        nickname = _data.playerData.playerName,
                        headurl = _data.playerData.playerAvatar
                    });
                });
            }
        }

        private void createItem(List<dropData> item_list)
        {
            // Clearing first makes each call replace rather than append: a row first given three
            // drops and later one ends with a single reward.
            UIHelper.DestroyAllChildren(m_rewardTrans, string.Empty);
            if (item_list != null && item_list.Count > 0)
            {
                for (int i = 0; i < item_list.Count; i++)
                {
                    UI_DanceRankResultItem item = UGUItools.createCompByPrefab<UI_DanceRankResultItem>(_resultGO, m_rewardTrans.gameObject);
                    UIHelper.SetActive(true, item.gameObject);
                    item.InitData(item_list[i]);
                }
            }
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
        }
    }

    public class DanceRankItemDataUI : IData
    {
        public DanceRankPlayerItemDataUI playerData;
        public int totalScore;
        public int tagScore;
        /// <summary>
        /// Starts as an empty list, so createItem skips its loop unless drops are added.
        /// </summary>
        public List<dropData> dropDatas = new List<dropData>();
    }
}
