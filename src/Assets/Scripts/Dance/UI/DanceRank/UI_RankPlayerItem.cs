/*
 * Fills a ranked player's card from a DanceRankPlayerItemDataUI. It sets the name text, shows the
 * MVP marker only for the first-placed player, hides the marker under the much child, and loads an
 * avatar prefab from the UI bundle under the parent child.
 */
using UnityEngine.UI;
using UnityEngine;
namespace melbeVo
{
    public class UI_RankPlayerItem : ViewBasic
    {
        Transform       m_parentTrans;
        Text            m_nameTex;
        GameObject      m_mvpGO;
        Transform       muchTrans;
        protected override void GameAwake()
        {
            m_parentTrans = transform.FindChild("parent");
            m_nameTex = transform.FindChild("name").GetComponent<Text>();
            m_mvpGO = transform.FindChild("mvp").gameObject;
            muchTrans = transform.FindChild("much");
        }

        protected override void GameStart()
        {
        }

        /// <summary>
        /// Looks up the shared GameProxy registered under GameCommand.NAME through the facade.
        /// </summary>
        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }


        public override void InitData(IData data)
        {
            DanceRankPlayerItemDataUI _data = data as DanceRankPlayerItemDataUI;
            if (data != null)
            {
                UIHelper.SetActive(_data.isFirst, m_mvpGO.gameObject);
                UIHelper.SetActive(false, muchTrans.gameObject);
                m_nameTex.text = _data.playerName;
                CommonDataMgr.createPrefab(m_parentTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), _data.playerAvatar, null, true);
            }
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
        }
    }


    /// <summary>
    /// Holds the player fields shared by this card and by the head inside UI_DanceRankItem, which
    /// reads sex, level, name and avatar from it.
    /// </summary>
    public class DanceRankPlayerItemDataUI : IData
    {
        public string playerName;
        public string playerAvatar;
        public int curLV;
        public bool isFirst;
        public bool isLucky;
        public bool isSelf;
        public proto.SEX sex;
    }
}
