/*
 * One player slot on the match screen. InitData must run first: it caches child references, stores
 * the MatchItem, writes the name and starting medal count, and fills the head image. change swaps
 * between the head icon and the normal state with a grade background, which it loads at most once
 * it succeeds. Reset reveals the name and medal and rolls the count from startNum to endNum.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;
using AssetBundles;

namespace melbeVo
{
    public class UI_MatchItem : ViewBasic
    {
        private Text nameTex, medalTex;

        private GameObject medalGO;
        private Transform iconImage, matchBGTrans;
        private GameObject normal;

        MatchItem matchItemData;

        GameObject bgGO;

        protected override void GameAwake()
        {
        }

        private void initUI()
        {
            // medalTex doubles as the flag that the child lookups are done, so repeated InitData
            // calls skip them.
            if (medalTex == null)
            {
                medalGO = transform.FindChild("Image").gameObject;
                medalTex = transform.FindChild("Image/medal").GetComponent<Text>();
                nameTex = transform.FindChild("playerLV").GetComponent<Text>();
                iconImage = transform.FindChild("matchIcon");
                matchBGTrans = transform.FindChild("matchBG");
                normal = transform.FindChild("Normal").gameObject;
            }
        }

        protected override void GameStart()
        {
        }

        /// <summary>
        /// Relies on InitData having set matchItemData and the child references.
        /// </summary>
        public void change(bool is_show = true)
        {
            if (is_show)
            {
                UIHelper.SetActive(true, iconImage.gameObject);
                UIHelper.SetActive(false, normal, matchBGTrans.gameObject);

            }
            else
            {
                UIHelper.SetActive(false, iconImage.gameObject);
                UIHelper.SetActive(true, normal, matchBGTrans.gameObject);

            }
            // bgGO is only set when the load callback fires, so calls made before then start
            // another load. Clearing matchBGTrans's children first keeps a single copy of the
            // background.
            if (bgGO == null)
            {
                // The background row is looked up by the grade as text, so grade 3 reads key "3".
                // Without a row, no background is loaded.
                PvpVO pvpVO = DataBase.GetData<PvpVO>(matchItemData.grade.ToString());
                if (pvpVO != null)
                {
                    UGUItools.LoadAssetByAssetBundle(pvpVO.bundle, pvpVO.prefab1, obj =>
                    {
                        if (matchBGTrans != null)
                        {
                            UIHelper.DestroyAllChildren(matchBGTrans);
                            bgGO = obj;
                            UIHelper.CloneGo(matchBGTrans, obj);
                        }
                    });
                }
            }
        }

        public void InitData(MatchItem _item, bool is_show = true, bool is_show_name = true, bool is_show_bg = true)
        {
            initUI();

            matchItemData = _item;

            nameTex.text = _item.name;
            // Shows the starting count; Reset later animates it toward endNum.
            medalTex.text = _item.startNum.ToString();

            UIHelper.SetActive(is_show_name, nameTex.gameObject, medalGO);

            PrefabInPrefab.GetChild(iconImage, obj =>
            {
                UIHelper.FillPlayerHead(obj, new UIHelper.FillPlayerHeadData()
                {
                    headurl = _item.headUrl,
                    arenaDegree = _item.grade,
                    sex = _item.sex,
                    useRichBkg = is_show_bg,
                    useEmptyDefaultBkg = !is_show_bg
                });
            });

            // change is only invoked here for the hidden state; the shown state is left as the
            // prefab has it.
            if (!is_show)
            {
                change(is_show);
            }
        }

        protected override void GameUpdate()
        {
        }

        public void Reset()
        {
            UIHelper.SetActive(true, nameTex.gameObject, medalGO);
            // Linear roll with a duration argument of 1.5, for example from a startNum of 100 to
            // an endNum of 120.
            RollNumber.Get(medalTex.gameObject).DoRoll(matchItemData.startNum, matchItemData.endNum, 1.5f, iTween.EaseType.linear);
        }

        protected override void GameOnDestroy()
        {
        }
    }
}
