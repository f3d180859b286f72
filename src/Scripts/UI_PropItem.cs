/*
 * Fills one item cell. On each InitData it finds its children again, clears the stars and the
 * icon, loads the item prefab as the icon, and picks the furniture or cloth background. For every
 * type except cookie it reads a star level from that type's table and draws the stars, and
 * clothing also shows its duration and attribute bonus.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PropItem : ViewBasic
    {
        private Transform m_bgTrans;
        private Transform m_starTrans;
        private Transform m_iconParentTrans;
        private Transform m_timeTrans;
        private GameObject m_furnitureBG;
        private GameObject m_clothBG;
        private Text m_timeTex;
        private Text m_descTex;

        private PropItemDataUI m_propItemData;

        private void initUI()
        {
            m_bgTrans = transform.FindChild("bg");
            m_starTrans = m_bgTrans.Find("Star");
            m_iconParentTrans = m_bgTrans.Find("parent");
            m_furnitureBG = m_bgTrans.Find("furnBG").gameObject;
            m_clothBG = m_bgTrans.Find("clothBG").gameObject;
            m_timeTrans = m_bgTrans.FindChild("Time");
            m_timeTex = m_timeTrans.FindChild("Text").GetComponent<Text>();
            m_descTex = m_bgTrans.FindChild("desc").GetComponent<Text>();
            // The desc text is cleared on every init, so a reused cell does not keep an earlier
            // clothing bonus line.
            m_descTex.text = string.Empty;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="data"></param>
        public override void InitData(IData data)
        {
            // Children are looked up on each call rather than in GameAwake, which is empty here.
            initUI();
            // Stars and icon are cleared before being rebuilt, so repeated InitData calls do not
            // add duplicates.
            UIHelper.DestroyAllChildren(m_starTrans);
            UIHelper.DestroyAllChildren(m_iconParentTrans);

            m_propItemData = data as PropItemDataUI;
            //创建图片信息
            CommonDataMgr.createPrefab(m_iconParentTrans.gameObject, m_propItemData.resVO.bundle, m_propItemData.resVO.prefab1);

            //背景板
            if (m_propItemData.propType == Enum_propType.Furniture)
            {
                UIHelper.SetActive(true, m_furnitureBG);
                UIHelper.SetActive(false, m_clothBG);
            }
            else
            {
                // Every type except Furniture, including cookie and Feed, uses the cloth
                // background.
                UIHelper.SetActive(false, m_furnitureBG);
                UIHelper.SetActive(true, m_clothBG);
            }

            //饼干的时候
            if (m_propItemData.propType == Enum_propType.cookie)
            {
                // Cookies have neither a time label nor stars.
                UIHelper.SetActive(false, m_timeTrans.gameObject);
            }
            else
            {
                // Stays 0 for types other than Feed, Furniture and Cloth, and SetItemStars is then
                // called with 0.
                int _star = 0;
                if (m_propItemData.propType == Enum_propType.Feed)
                {
                    UIHelper.SetActive(false, m_timeTrans.gameObject);

                    FeedVO _feedVO = DataBase.GetData<FeedVO>(m_propItemData.resVO.id);
                    _star = _feedVO.starLevel;
                }
                else if (m_propItemData.propType == Enum_propType.Furniture)
                {
                    UIHelper.SetActive(false, m_timeTrans.gameObject);

                    FurnitureVO _furnitureVO = DataBase.GetData<FurnitureVO>(m_propItemData.resVO.id);
                    _star = _furnitureVO.starLev;
                }
                else if (m_propItemData.propType == Enum_propType.Cloth)
                {
                    UIHelper.SetActive(true, m_timeTrans.gameObject);
                    ClothVO _clothVO = DataBase.GetData<ClothVO>(m_propItemData.resVO.id);
                    _star = _clothVO.star;
                    // Only clothing shows the time label, formatted from the ClothVO time by
                    // UIHelper.GetClothTime.
                    m_timeTex.text = UIHelper.GetClothTime(_clothVO.time);
                    m_descTex.text = string.Format("{0}<color=#5cc786>+{1}%</color>", ConvertDataMgr.GetTextByID("757"), _clothVO.attributePool);

                }
                UIHelper.SetItemStars(m_starTrans, _star, UIHelper.Enum_StarUseType.Normal);
            }
        }
        protected override void GameAwake() { }
        protected override void GameStart() { }
        protected override void GameOnDestroy() { }
        protected override void GameUpdate() { }
    }
}
