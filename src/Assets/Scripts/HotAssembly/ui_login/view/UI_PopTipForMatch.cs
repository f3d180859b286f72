/*
 * Shows a pop-up table built from every PvpVO record in the data tables, with a header row, one
 * row per record, a title and a bottom line of localized text. GameAwake caches the child widgets
 * and DoWork marks the data as requested. Each of them sets its flag and calls TryWork, which
 * fills the panel only once both have run, so the two may arrive in either order. TryWork fills
 * the texts, rebuilds the rows through initItemList and then resizes the background. Closing goes
 * through OnClickExit from the mask listener or the close button, and ends by removing the panel's
 * command from the facade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_PopTipForMatch : melbeVo.UI_CommonAni
    {
        private Transform _closeBtn;
        private Text _title;
        private Text bottomTip;
        private GameObject titleGO;
        private GameObject itemGO;
        private Transform gridTrans;
        private bool _inited = false;
        private bool _awaked = false;
        private Animator _uiAnim;
        private bool _isShow = false;
        /// <summary>
        /// Each inner list holds the five cell strings of one row, in the order the row item reads
        /// them.
        /// </summary>
        private List<List<string>> _item_list = new List<List<string>>();
        /// <summary>
        /// Set in initItemList when the table has more than nine rows, and read by SetBgSize.
        /// </summary>
        private bool isResetHeight;//是否改变Content大小， true 需要用bgHeight赋值
        private float bgHeight;//这个参数要设置isResetHeight为true才会生效
        protected override void GameAwake()
        {
            base.GameAwake();
            _uiAnim = transform.GetComponent<Animator>();
            // The mask listener, registered with Enum_Key.Back, closes the panel through
            // OnClickExit.
            UGUIEventListener.Get(m_maskBtn, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Back).onClick += OnClickExit;

            _closeBtn = m_uiTrans.FindChild("BG/CloseBtn");
            PrefabInPrefab.GetChild(_closeBtn, x =>
            {
                melbeVo.UIHelper.FillCommonBtn(x, new melbeVo.UIHelper.FillCommonBtnData()
                {
                    clickEvent = OnClickExit
                });
            });

            _title = m_uiTrans.FindChild("BG/Title").GetComponent<Text>();
            bottomTip = m_uiTrans.FindChild("BG/Content").GetComponent<Text>();
            gridTrans = m_uiTrans.FindChild("BG/GameObject");
            titleGO = m_uiTrans.FindChild("BG/titleGO").gameObject;
            itemGO = m_uiTrans.FindChild("BG/itemGO").gameObject;
            _awaked = true;
            // If DoWork already ran, this call fills the panel; otherwise TryWork returns here and
            // DoWork fills it later.
            TryWork();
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

        public void DoWork()
        {
            // The sound plays on every request, even before the widgets are cached.
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            _inited = true;
            TryWork();
        }

        //设置背景框大小
        private void SetBgSize() {
            // Only the height changes, and the width stays at 560. With 12 rows, initItemList
            // gives bgHeight = 570 + 3 × 35 = 675.
            if (isResetHeight)
            {
                m_uiTrans.FindChild("BG").transform.GetComponent<RectTransform>().sizeDelta = new Vector2(560, bgHeight);
            }
        }


        private void OnClickExit(GameObject go)
        {
            // The mask and the close button both call here, so _isShow blocks a second close while
            // the first is still under way.
            if (!_isShow)
                return;
            _isShow = false;
			// When the Animator is ready, the hide-and-remove step is handed to closeUI together
			// with 0.2. Without an Animator the panel hides and its command is removed at once.
			if (_uiAnim != null && _uiAnim.isInitialized == true) {
				closeUI (() => {
					gameObject.SetActive (false);
					facade.RemoveCmd (UI_PopTipForMatchCommand.NAME);
				}, 0.2f);
			} else {
				gameObject.SetActive(false);
				facade.RemoveCmd(UI_PopTipForMatchCommand.NAME);
			}
        }


        private void TryWork()
        {
             // TryWork needs both the widget cache from GameAwake and the request from DoWork, so
             // whichever of the two comes first returns here.
             if (_inited == false || _awaked == false)
            {
                return;
            }
            gameObject.SetActive(true);
            _isShow = true;

            _title.text = melbeVo.ConvertDataMgr.GetTextByID("2001");
            bottomTip.text = melbeVo.ConvertDataMgr.GetTextByID("2009");
            // The rows must be built before SetBgSize, because initItemList decides isResetHeight
            // and bgHeight.
            initItemList();
            SetBgSize();
        }



        private void initItemList()
        {
            // The header row holds five text entries looked up by id, one per column.
            List<string> firstItem = new List<string>();
            firstItem.Add(melbeVo.ConvertDataMgr.GetTextByID("2002"));
            firstItem.Add(melbeVo.ConvertDataMgr.GetTextByID("2003"));
            firstItem.Add(melbeVo.ConvertDataMgr.GetTextByID("2004"));
            firstItem.Add(melbeVo.ConvertDataMgr.GetTextByID("2005"));
            firstItem.Add(melbeVo.ConvertDataMgr.GetTextByID("2006"));

            // One row is made per PvpVO entry, in the dictionary's enumeration order.
            Dictionary<string, PvpVO> dataDic = DataBase.GetDataDictionary<PvpVO>();
            _item_list.Clear();
            foreach (var kv in dataDic)
            {
                var val = kv.Value;
                List<string> _item = new List<string>();
                // val.name9 is used as a text id and turned into its localized string.
                _item.Add(melbeVo.ConvertDataMgr.GetTextByID((val.name9).ToString()));

                // The prefab field holds bounds joined by '^'. With "10^20", an isEnd of 0 gives
                // "10 - 20", and any other isEnd gives "10 +", which ignores the second part.
                string[] tt = melbeVo.UIHelper.StringToTArray<string>(melbeVo.UIHelper.GetTrimString(val.prefab), '^');
                _item.Add(val.isEnd == 0 ? string.Format("{0} - {1}", tt[0], tt[1]) : string.Format("{0} +", tt[0]));
                _item.Add(melbeVo.ConvertDataMgr.GetTextByID("2007", val.time.ToString()));
                _item.Add(melbeVo.ConvertDataMgr.GetTextByID("2008", val.num.ToString()));
                // The last column shows twice totalQuantity, formatted through the same text entry
                // as the column before it.
                _item.Add(melbeVo.ConvertDataMgr.GetTextByID("2008", (2 * val.totalQuantity).ToString()));
                _item_list.Add(_item);
            }

            if (_item_list.Count > 9)
            {
                isResetHeight = true;
            }
            // This is computed even for nine rows or fewer, where num is zero or negative, but it
            // only takes effect once isResetHeight is true.
            int num = _item_list.Count - 9;
            bgHeight = 570 + (num * 35);

            PopTipForMatchItemData firstData = new PopTipForMatchItemData();
            firstData.popTip = firstItem;
            // The header row is filled through a component added to titleGO itself, not to a
            // clone.
            UI_PopTipForMatchItem reb0 = UGUItools.addCompTo<UI_PopTipForMatchItem>(titleGO, null);
            reb0.InitData(firstData);


            // Old rows are destroyed first so that repeated DoWork calls do not stack rows. Each
            // new row is then cloned from itemGO under gridTrans.
            melbeVo.UIHelper.DestroyAllChildren(gridTrans);
            for (int i = 0; i < _item_list.Count; i++)
            {
                PopTipForMatchItemData data = new PopTipForMatchItemData();
                data.popTip = _item_list[i];
                UI_PopTipForMatchItem rb = UGUItools.createCompByPrefab<UI_PopTipForMatchItem>(itemGO, gridTrans.gameObject);
                rb.InitData(data);
            }

        }
    }
