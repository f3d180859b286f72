/*
 * Shows one medal entry by writing its count into the "GotNum" text and creating the medal's
 * prefab, found through the ResVO for the medal id, under "itemParent". Children are looked up
 * inside InitData, so it needs them present at that point.
 */
using UnityEngine;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_MyMedalItem : ViewBasic
    {
        private Transform m_itemParentTrans;
        private Text m_numTex;
        public UI_MyMedalItem():base()
        {
        }

        public override void InitData(IData data)
        {
            initUI();
            MedalItemDataUI medalData = data as MedalItemDataUI;
            m_numTex.text = medalData.num.ToString();

            ResVO dataResVo = DataBase.GetData<ResVO>(medalData.id);
            if (m_itemParentTrans != null)
            {
                CommonDataMgr.createPrefab(m_itemParentTrans.gameObject, dataResVo.bundle, dataResVo.prefab1, null, true);
            }
        }

        protected override void GameAwake() { }


        private void initUI()
        {
            // Looked up again on every InitData call rather than once in GameAwake.
            m_itemParentTrans = transform.FindChild("itemParent");
            m_numTex = transform.FindChild("GotNum").GetComponent<Text>();

        }

        protected override void GameStart() { }


        protected override void GameOnDestroy()
        {
        }

        protected override void GameUpdate() { }

    }

}
