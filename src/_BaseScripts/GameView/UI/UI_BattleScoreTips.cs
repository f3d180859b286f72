/*
 * A pooled floating score label for battle. GameAwake finds the child parts and adds a NumImageCtr
 * to each number node. InitData picks one of three layouts: a target-tag tip, a plain tag score,
 * or an ordinary/equip score. It writes text such as "+25" with number images and, if the object
 * is active, starts a coroutine that drifts the label 100 units upward. Free hides every part and
 * destroys the icons created at runtime, so a reused instance starts empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 提示字体的类
    /// </summary>
    public class UI_BattleScoreTips : PoolItem
    {

        //标签字体
        private Transform tagTipsTrans;
        private Transform tagImage;
        private Transform tagScoreTrans;
        private NumImageCtr tagScoreNumCtr;
        private Transform groupParentTrans;

        //分数字体
        private Transform ScoreTipTrans;
        private NumImageCtr scoreTipNumCtr;

        private Text nameTex;

        private Transform m_scoreGroupTrans;

        //装备字体
        private Transform equipedTrans;

        #region Object池
        /// <summary>
        /// Destroys the tag icon and group icons that InitData added, so the next InitData does not
        /// stack icons from an earlier use.
        /// </summary>
        public override void Free()
        {
            base.Free();
            UIHelper.SetActive(false, tagTipsTrans.gameObject, ScoreTipTrans.gameObject, equipedTrans.gameObject, nameTex.gameObject);
            UIHelper.DestroyAllChildren(groupParentTrans);
            UIHelper.DestroyAllChildren(m_scoreGroupTrans);
            UIHelper.DestroyAllChildren(tagImage);
            UIHelper.SetActive(false, this.gameObject);
        }
        #endregion

        /// <summary>
        /// When is_tag is true, tag_data must be non-null, and the shown number is
        /// tag_data.canAddScore rather than score.
        /// </summary>
        public void InitData(int score, bool is_tag = false, int tag_id = 0, StageTagData tag_data = null, bool is_equiped_tip = false, ParamVO card_type = null)
        {

            // Example: score 25 gives "+25".
            string score_str = string.Format("+{0}", score);
            // Reset to Score on every call because the equip branch switches this control to
            // EquipNum, and a pooled instance would otherwise keep that style.
            scoreTipNumCtr.InitImageList((int)Enum_NumType.Score, 1.0f);
            ScoreTipTrans.transform.localScale = 1.2f * Vector3.one;
            tagTipsTrans.transform.localScale = 1.2f * Vector3.one;

            if (is_tag)
            {
                score_str = string.Format("+{0}", tag_data.canAddScore);


                // Target tags use the tag panel: the icon comes from ResVO prefab3, loaded
                // asynchronously and halved in size, with the number on tagScoreNumCtr.
                if (tag_data.isTargetTag)
                {
                    UIHelper.SetActive(true, tagTipsTrans.gameObject);
                    UIHelper.SetActive(false, ScoreTipTrans.gameObject);

                    // tag_id is the ResVO key of the tag's art.
                    ResVO res_data = DataBase.GetData<ResVO>(tag_id.ToString());
                    tagScoreNumCtr.InitImageList((int)Enum_NumType.TagNum, 1.0f);
                    StartCoroutine(UIHelper.LoadPrefab(res_data.bundle, res_data.prefab3, (obj) =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, tagImage.gameObject);
                        go.GetComponent<Image>().SetNativeSize();
                        go.transform.localScale *= 0.5f;
                    }));

                    CreateGroupTips(card_type, groupParentTrans.gameObject);

                    tagScoreNumCtr.ShowNum(score_str);
                }
                else
                {
                    // A non-target tag shows the plain score panel, with its group icon under the
                    // root-level groupParent.
                    UIHelper.SetActive(true, ScoreTipTrans.gameObject, m_scoreGroupTrans.gameObject);
                    UIHelper.SetActive(false, tagTipsTrans.gameObject);

                    CreateGroupTips(card_type, m_scoreGroupTrans.gameObject);
                    scoreTipNumCtr.ShowNum(score_str);
                }
            }
            else
            {

                UIHelper.SetActive(true, ScoreTipTrans.gameObject);
                UIHelper.SetActive(false, tagTipsTrans.gameObject);

                // The equip tip changes the number style and shows the "equip" marker.
                if (is_equiped_tip)
                {
                    scoreTipNumCtr.InitImageList((int)Enum_NumType.EquipNum, 1.0f);
                    UIHelper.SetActive(true, equipedTrans.gameObject);
                }

                scoreTipNumCtr.ShowNum(score_str);
            }

            // Coroutines can only start on an active object, so an inactive tip gets its text but
            // does not move.
            if (this.gameObject.activeInHierarchy)
            {
                if (is_tag && tag_data.isTargetTag)
                {
                    // Both moves start after 0.2 s; target tags then move over 0.5 s (0.7 - 0.2)
                    // and others over 1.2 s.
                    this.StartCoroutine(WaitForMove(0.2f, 0.7f));
                }
                else
                {
                    this.StartCoroutine(WaitForMove(0.2f, 1.4f));
                }
            }

        }

        /// <summary>
        /// Adds the card type's prefab1 icon under _go; it does nothing when card_type is null.
        /// </summary>
        private void CreateGroupTips( ParamVO card_type,GameObject _go)
        {
            if(card_type!=null)
            {
                CommonDataMgr.createPrefab(_go, card_type.bundle, card_type.prefab1);
            }
        }

        /// <summary>
        /// 等待一段时间再移动
        /// </summary>
        IEnumerator WaitForMove(float wait_time, float total_time = 1.5f)
        {
            yield return new WaitForSeconds(wait_time);

            // The target is 100 units above the local position at the moment the wait ends; the
            // move lasts total_time - wait_time seconds.
            Vector3 add_pos = new Vector3(0.0f, 100.0f, 0.0f);
            UIHelper.MoveTo(this.gameObject, this.transform.localPosition + add_pos, total_time - wait_time, iTween.EaseType.linear);
        }

        /// <summary>
        /// Two nodes named "groupParent" exist: one under Tagtips for target tags and one under the
        /// root for the plain score layout.
        /// </summary>
        protected override void GameAwake()
        {
            tagTipsTrans = transform.FindChild("Tagtips");
            groupParentTrans = tagTipsTrans.FindChild("groupParent");
            m_scoreGroupTrans = transform.FindChild("groupParent");

            tagImage = tagTipsTrans.FindChild("tag");
            equipedTrans = transform.FindChild("equip");
            tagScoreTrans = tagTipsTrans.FindChild("tagScore");
            // Awake runs once per instance, so pooled reuse does not add a second NumImageCtr.
            tagScoreNumCtr = tagScoreTrans.gameObject.AddComponent<NumImageCtr>();
            ScoreTipTrans = transform.FindChild("ScoreTips");
            scoreTipNumCtr = ScoreTipTrans.gameObject.AddComponent<NumImageCtr>();

            nameTex = transform.FindChild("Text").GetComponent<Text>();
            UIHelper.SetActive(false, nameTex.gameObject);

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

    }
}
