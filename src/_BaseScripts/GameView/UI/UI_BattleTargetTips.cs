/*
 * A banner that slides the stage target list in from the left, holds it, slides it back out and
 * then deactivates itself. InitData stores the targets, looks up child transforms and sets the
 * title on first use, then builds one UI_BattleTargetTipsItem per target. If the item prefab is
 * not cached yet, it is first loaded from the UI bundle. The slide sequence runs as its own
 * coroutine alongside that load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AssetBundles;

namespace melbeVo
{

    public class UI_BattleTargetTips : ViewBasic
    {
        private GameObject maskBtn;

        private Transform bgTrans;
        private Transform targetGridTrans;


        private List<StageTargetData> targetDataList;

        private Vector3 initPos, outPos;

        private Text tipsTex;
        private GameObject targetItem;

        #region func

        /// <summary>
        /// Guarded by maskBtn, so the lookups and the title run only on the first call; the title
        /// reflects the battle type at that time.
        /// </summary>
        private void initUI()
        {
            if (maskBtn == null)
            {
                maskBtn = transform.FindChild("mask").gameObject;
                bgTrans = transform.FindChild("bg");
                targetGridTrans = bgTrans.transform.FindChild("Scroll/Grid");

                tipsTex = bgTrans.FindChild("title").GetComponent<Text>();
                tipsTex.text = battleProxy().CurBattleType == Enum_BattleType.PVPChallenge ? "挑战目标" : ConvertDataMgr.GetTextByID("394");

                initPos = Vector3.zero;
                // The off-screen resting point is 800 units left of the shown position, and the
                // panel starts there.
                outPos = initPos + new Vector3(-800, 0, 0);
                bgTrans.transform.localPosition = outPos;
            }
            
        }

        private BattleProxy battleProxy()
        {
            return (BattleProxy)facade.GetProxy(BattleCommand.NAME);
        }

        public void InitData(List<StageTargetData> target_data)
        {
            targetDataList = target_data;

            initUI();
            if(targetItem == null)
                StartCoroutine(loadPrefab());
            else
                createTargetItems();

            StartCoroutine(waitForEffect());
        }

        /// <summary>
        /// Timeline: at 0.5 s the panel starts a 0.5 s slide in; the moves are not awaited, so at
        /// 2.5 s it starts sliding out, and at 3.0 s the banner is deactivated.
        /// </summary>
        IEnumerator waitForEffect()
        {
            //完成目标字体滑入
            yield return new WaitForSeconds(0.5f);
            UIHelper.MoveTo(bgTrans.gameObject, initPos, 0.5f, iTween.EaseType.linear);


            //滑出
            yield return new WaitForSeconds(2f);
            UIHelper.MoveTo(bgTrans.gameObject, outPos, 0.5f, iTween.EaseType.linear);

            yield return new WaitForSeconds(0.5f);
            UIHelper.SetActive(false,gameObject);

        }


        private void handleClick(GameObject go)
        {
        }


        private void createTargetItems()
        {
            // Clears old rows first, so a repeated InitData does not duplicate targets; a null or
            // empty list leaves the grid empty.
            UIHelper.DestroyAllChildren(targetGridTrans);
            if (targetDataList != null && targetDataList.Count > 0)
            {
                for (int i = 0; i < targetDataList.Count; i++)
                {
                    UI_BattleTargetTipsItem ui_item = UIHelper.CreateOnePrefab<UI_BattleTargetTipsItem>(targetItem, targetGridTrans.gameObject);
                    ui_item.InitData(targetDataList[i]);
                }
            }
        }

        /// <summary>
        /// Caches the loaded prefab in targetItem, so later InitData calls build rows directly;
        /// GameOnDestroy drops the reference.
        /// </summary>
        IEnumerator loadPrefab()
        {
            yield return AssetBundleManager.StartCoroutine( UIHelper.LoadPrefab(Enum_Bundle.ui_bundle.ToString(),
                "UI_BattleTargetTipItem", (GameObject obj) =>
                {
                    targetItem = obj;
                    createTargetItems();
                }), string.Empty);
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
            targetItem = null;
        }



        #endregion
    }

}
