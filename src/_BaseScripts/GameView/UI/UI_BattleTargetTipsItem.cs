/*
 * One row of the target banner. It shows two description texts and an icon chosen by the target
 * type, replacing whatever icon the row held before. Score, combat power, gold cup and lock icons
 * come from numbered parameter prefabs through CommonDataMgr.GetParamPrf. Graphical and tag icons
 * are looked up by tagID in ParamVO and ResVO data respectively, and tag icons are shown at half
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_BattleTargetTipsItem : ViewBasic
    {
        private Transform bgTrans;
        private Transform itemParentTrans;
        private Text descTex;
        private Text descTex1;



        #region func

        /// <summary>
        /// Guarded by bgTrans, so the child lookups run only once per instance.
        /// </summary>
        private void initUI()
        {
            if (bgTrans == null)
            {
                bgTrans = transform.FindChild("bg");
                itemParentTrans = bgTrans.FindChild("itemParent");
                descTex = bgTrans.FindChild("desc").GetComponent<Text>();
                descTex1 = bgTrans.FindChild("desc1").GetComponent<Text>();
            }
        }


        /// <summary>
        /// Activates the row first, then fills it; any target type not handled below leaves the
        /// icon area empty.
        /// </summary>
        public void InitData(StageTargetData target_data)
        {
            UIHelper.SetActive(true, gameObject);
            initUI();
            // Reset to full scale because the Tag branch halves it, and a row may be refilled.
            itemParentTrans.localScale = Vector3.one;

            descTex.text = target_data.descTex;
            // The second description is indented with three leading spaces.
            descTex1.text = "   " + target_data.descTex1;

            // Old icons are removed before the new one is requested; most icons arrive later
            // through asynchronous callbacks.
            UIHelper.DestroyAllChildren(itemParentTrans);

            if (target_data.targetType == Enum_TargetType.TotalScore)
            {
                CommonDataMgr.GetParamPrf("300", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, itemParentTrans.gameObject);
                    UIHelper.SetActive(true, go.gameObject);
                });
            }
            else if(target_data.targetType == Enum_TargetType.CombatPower)
            {
                CommonDataMgr.GetParamPrf("301", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, itemParentTrans.gameObject);
                    UIHelper.SetActive(true, go.gameObject);
                });
            }
            else if (target_data.targetType == Enum_TargetType.GoldCup)
            {
                CommonDataMgr.GetParamPrf("302", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, itemParentTrans.gameObject);
                    UIHelper.SetActive(true, go.gameObject);
                });
            }
            else if(target_data.targetType == Enum_TargetType.Graphical)
            {

                // The graphical icon's prefab name comes from the ParamVO's functionValue1, mapped
                // through the GraphicalForBattle icon type.
                itemParentTrans.localScale = Vector3.one;
                ParamVO param_data = DataBase.GetData<ParamVO>(target_data.tagID.ToString());
                CommonDataMgr.createPrefab(itemParentTrans.gameObject, param_data.bundle, UIHelper.GetPrefByName(param_data.functionValue1, UIHelper.Enum_ActionIconType.GraphicalForBattle));
            }
            else if(target_data.targetType == Enum_TargetType.Lock)
            {
                CommonDataMgr.GetParamPrf("303", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, itemParentTrans.gameObject);
                    UIHelper.SetActive(true, go.gameObject);
                });
            }
            else if(target_data.targetType == Enum_TargetType.Tag)
            {
                // Tag art is shown at half size, using the tag's ResVO prefab4 loaded in a
                // coroutine.
                itemParentTrans.localScale = Vector3.one * 0.5f;
                ResVO res_data = DataBase.GetData<ResVO>(target_data.tagID.ToString());
                StartCoroutine(UIHelper.LoadPrefab(res_data.bundle, res_data.prefab4, (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, itemParentTrans.gameObject);
                    UIHelper.SetActive(true, go.gameObject);
                }));
            }

        }


        #endregion

        #region monobehavior func
        protected override void GameAwake()
        {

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
