/*
 * Runs the pet title panel. On awake it finds its child widgets, sets the fixed text of the title
 * tip bubble and hides the bubble, then wires the close button and the inherited m_maskBtn to one
 * click handler. InitData sets the localized header texts and waits 0.15 s on a timer before it
 * builds the scrolling list of title rows. The first build attaches a UI_PetTitleLayOut to the
 * grid. Later builds only hand new rows and a scroll progress to that same layout. The tip bubble
 * can be attached to one row by index and hides itself after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    public class UI_PetTitle : UI_CommonAni
    {
        private Transform m_bgTrans;
        private Text m_titleTex;
        private GameObject m_closeBtn;
        private Transform m_petTitleGridTrans;
        private ScrollRect m_petTitleScroll;
        private GameObject m_titleItemGO;
        private Text m_tipTex;
        private GameObject m_titleTipGO;
        private Text m_contentTex;

        /// <summary>
        /// Makes each timer name unique. It goes up once when a timer is scheduled and once more
        /// when the timer fires, so the first call registers "InitData1", the callback raises the
        /// counter to 2, and the next call registers "InitData3".
        /// </summary>
        private int initIndex = 0;
        private List<UI_PetTitleItem> m_titleItemList = new List<UI_PetTitleItem>();
        private List<UI_MyMedalItem> m_medalItemList = new List<UI_MyMedalItem>();

        private UI_PetTitleLayOut _title_loop;
        /// <summary>
        /// Scroll progress passed to the layout. It is 0 while the proxy's static curID is below 2,
        /// and 1 otherwise.
        /// </summary>
        private float _progress;

        protected override void GameAwake()
        {
            base.GameAwake();
            m_bgTrans = m_uiTrans.FindChild("bg");
            m_titleTex = m_bgTrans.FindChild("Title").GetComponent<Text>();
            m_closeBtn = m_bgTrans.FindChild("Return").gameObject;

            m_petTitleScroll = m_bgTrans.FindChild("CenterScroll").GetComponent<ScrollRect>();
            m_petTitleGridTrans = m_petTitleScroll.transform.FindChild("Viewport/Grid");
            m_titleItemGO = m_bgTrans.FindChild("type_item").gameObject;
            m_tipTex = m_bgTrans.FindChild("tip/tips").GetComponent<Text>();
            m_titleTipGO = m_bgTrans.FindChild("TitleTips").gameObject;
            m_contentTex = m_titleTipGO.transform.FindChild("tips").GetComponent<Text>();
            m_contentTex.text = ConvertDataMgr.GetTextByID("275",string.Empty);

            UIHelper.SetActive(false, m_titleTipGO);
            
            // m_maskBtn is not declared here, so it comes from the UI_CommonAni base.
            UIHelper.OnClick(this.handleClick, m_closeBtn, m_maskBtn);

        }
        /// <summary>
        /// index selects among the UI_PetTitleItem components that GetComponentsInChildren finds
        /// under the grid, counted in child order. That is the order of the layout's cells, not the
        /// index of the data rows. With is_show false the bubble is only hidden.
        /// </summary>
        public void ResetTitleNotOpenTip(bool is_show,int index = 0)
        {
            // The coroutine was started by name, so stopping it by name cancels a hide that is
            // still pending. A second call therefore starts a fresh two-second window.
            this.StopCoroutine("waitForHide");

            UIHelper.SetActive(is_show,m_titleTipGO);
            DebugTool.LogGreen("ResetTitleNotOpenTip()::    index : " + index);
            if(is_show)
            {
                // The row list is collected again on every call because the layout may have
                // created or recycled cells since the last call.
                m_titleItemList.Clear();
                m_titleItemList.AddRange(m_petTitleGridTrans.GetComponentsInChildren<UI_PetTitleItem>());
                // Reparenting makes the bubble move with its row while the list scrolls. The local
                // offset (125, 40) below is measured from that row.
                m_titleTipGO.transform.SetParent(m_titleItemList[index].transform);

                m_titleTipGO.transform.localPosition = new Vector3(125, 40, 0);

                StartCoroutine("waitForHide");
            }
        }
        private IEnumerator waitForHide()
        {
            yield return new WaitForSeconds(2f);
            UIHelper.SetActive(false, m_titleTipGO);
        }

        public override void InitData(IData data)
        {
            // data must be a PetTitleDataUI, because the timer callback dereferences _data.
            PetTitleDataUI _data = data as PetTitleDataUI;

            m_titleTex.text = ConvertDataMgr.GetTextByID("271", string.Empty);
            m_tipTex.text = ConvertDataMgr.GetTextByID("124", string.Empty);

            initIndex++;
            float delayTime = 0.15f;
            TimerMgr.Register("InitData" + initIndex, delayTime, () =>
            {
                createPetTitle(_data.petTitleData, _data.canShowCount);
                initIndex++;
            });
        }
        private void createPetTitle(List<PetTitleItemDataUI> _datas, int can_show_count)
        {
            // Example: curID 1 gives 0, and curID 5 gives 1.
            _progress = UI_PetTitleProxy.curID < 2 ? 0 : 1;
            if(_title_loop == null)
            {
                // Removes whatever the grid already holds before the layout takes charge of the
                // grid's children.
                UIHelper.DestroyAllChildren(m_petTitleGridTrans);
                _title_loop = m_petTitleGridTrans.gameObject.AddComponent<UI_PetTitleLayOut>();
                // Builds a single vertical column of 486×170 cells with a 614-unit view length.
                // Each cell is copied from the type_item template.
                _title_loop.DoInit(new JLayoutConfig
                {
                    prefab = m_titleItemGO.transform,
                    dir = GridLayoutGroup.Axis.Vertical,
                    dirCellWidth = 1,
                    cellSize = new Vector2(486f,170f),
                    dirViewLen = 614f,
                    spacing = new Vector2(13f,10f),
                    frameWorkCnt = 1,
                    progress = _progress,
                    bufHalfCnt = 1
                },_datas);
            }
            else
            {
                // Reuses the existing cells and moves the scroll progress again.
                _title_loop.RefreshDatas(_datas, new ModifyConfig
                {
                    progress = _progress
                });
            }

            DebugTool.LogGreen("_progress : " + _progress);
        }
        private void handleClick(GameObject go)
        {
            if (go == m_closeBtn || go == m_maskBtn)
            {
                // The panel is deactivated, not destroyed. UI_PetTitleCommand can therefore show
                // it again by reactivating it.
                closeUI(()=> {
                    UIHelper.SetActive(false, gameObject);
                });
            }
        }
    }
}
