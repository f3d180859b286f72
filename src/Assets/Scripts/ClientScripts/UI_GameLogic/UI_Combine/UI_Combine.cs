/*
 * Shows the crafting panel for one combine type: a row of tabs and a scrolling grid of items that
 * can be made in the selected tab. InitData picks the type and an optional target item, then opens
 * the panel or rebuilds it if it is already filled. BeforeShow builds the tabs and asks the proxy
 * for item data. That data arrives later through the UICombine_QueryDataOK event, and
 * Switch2FirstTab fills the grid once per fill cycle, guarded by dataFilled. Tab clicks save and
 * restore each tab's scroll position in _lastProgress, and hiding the panel restores the room UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace melbeVo
{
    public class UI_Combine : UI_AniView
    {
        /// <summary>
        /// Arguments passed through the command into InitData: the combine type, an optional
        /// resource id to jump to, and whether that item should be scrolled to and clicked
        /// automatically.
        /// </summary>
        public class CombineInitData : IData
        {
            public UI_CombineProxy.CombineType type;
            public uint resID;
            public bool isAutoSelect = true;
        }

        Transform _backBtn;
        Transform _tips;
        Transform _making;

        Transform _furnItemPrefab;
        Transform _btnPrefab;
        ScrollRect _btnScroll;
        Transform _btnContent;
        Transform _furnContent;

        Transform _bg1;
        Transform _bg2;
        Transform _rightBtn;

        CombineInitData _data;
        List<UI_CombineProxy.TabData> _tabsData = new List<UI_CombineProxy.TabData>();
        List<UI_RoomCtrProxy.TabConf> tabs = new List<UI_RoomCtrProxy.TabConf>();
        UI_CombineLayout combineLayout;
        UI_CombineMaking making;
        
        
        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _bg1 = _ui.FindChild("BG/BG1");
            _bg2 = _ui.FindChild("BG/BG2");

            _btnScroll = _ui.FindChild("BtnScroll").GetComponent<ScrollRect>();
            _btnContent = _ui.FindChild("BtnScroll/Viewport/Content");
            _btnPrefab = _ui.FindChild("BtnScroll/BtnPrefab");
            _btnPrefab.gameObject.SetActive(false);

            _furnContent = _ui.FindChild("ScrollView/Viewport/Content");
            combineLayout = _furnContent.gameObject.AddComponent<UI_CombineLayout>();
            _furnItemPrefab = _ui.FindChild("FurnItem");
            _furnItemPrefab.gameObject.SetActive(false);

            _tips = _ui.FindChild("Tips");
            _tips.gameObject.SetActive(true);
            var tip = _tips.gameObject.AddComponent<UI_CombineTip>();

            _making = _ui.FindChild("Making");
            _making.gameObject.SetActive(true);
            making = _making.gameObject.AddComponent<UI_CombineMaking>();

            _rightBtn = _ui.FindChild("RightBtn");
            // Each click moves the tab bar's normalized scroll value by 0.14; the button is only
            // shown for Cloth when there are six or more tabs.
            UGUIEventListener.Get(_rightBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += delegate (GameObject go)
            {
                if (_btnScroll != null && _btnScroll.horizontalScrollbar != null) {
                    _btnScroll.horizontalScrollbar.value += 0.14f;
                }
            };

            _backBtn = _ui.FindChild("CloseBtn");
            PrefabInPrefab.GetChild(_backBtn, delegate (GameObject x) {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() {
                    clickEvent = delegate (GameObject go) {
                        TryHide();
                    }
                }
                );
            }
            );
            facade.AddEvent(Event_Enum.UICombine_QueryDataOK.ToString(), EventQueryDataOK);
            facade.AddEvent(Event_Enum.UICombine_OutputOne.ToString(), EventOutputOne);
            
            TryShow(true, true, false);
        }
        public override void InitData(IData data)
        {
            base.InitData(data);

            // When resID is set, type and curFlag are overwritten from the SynthesisVO row, so the
            // passed type only matters when resID is 0.
            _data = data as CombineInitData;
            curFlag = -1;
            // Ids above 1000000 are shifted down, e.g. 1000123 becomes 123, before being used as a
            // SynthesisVO key.
            if (_data.resID > 1000000)
            {
                _data.resID -= 1000000;
            }
            // A nonzero curProgressID makes the next SwitchTab scroll to that item and auto-click
            // it once.
            curProgressID = _data.isAutoSelect ? _data.resID : 0;
            if (_data.resID != 0) {
                // set curFlag
                var mvo = DataBase.GetData<SynthesisVO>(_data.resID.ToString());
                _data.type = TCombineProxy.TabID2CombineType(mvo.tabId);
                curFlag = mvo.tabId;
            }
            if (!dataFilled) {
                // 如果是初始化数据 打开ui
                TryShow(true);
            }
            else {
                // 如果不是初始化数据 重新更新ui
                ReShow();
            }
        }
        /// <summary>
        /// Resets all per-fill state and clears dataFilled, so the next UICombine_QueryDataOK
        /// refills the grid for the new type and tab.
        /// </summary>
        private void ReShow() {
            _tabsData.Clear();
            tabs.Clear();
            _lastProgress.Clear();
            TCombineProxy.selectItemId = 0;
            TCombineProxy.queryDataIsOK = false;
            dataFilled = false;
            FillTabs();
            // 这里使用强制刷新，保证服务器上的数据刷新（PS 某些资源在服务器消失,但static_furn.xml中还存在）
            TCombineProxy.QueryData(_data.type);
        }
        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.UICombine_QueryDataOK.ToString(), EventQueryDataOK);
            facade.RemoveEvent(Event_Enum.UICombine_OutputOne.ToString(), EventOutputOne);
        }
        /// <summary>
        /// Mirrors AfterHide: hides the room UI, pets and 3D clicking while the panel is open, then
        /// requests item data for the current type.
        /// </summary>
        protected override bool BeforeShow(int flag)
        {
            if (making != null) {
                making.SetCombineType(_data.type);
            }
            FillTabs();
            facade.DispatchEvent(new GameEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), false));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_ShowOrHidePets.ToString(), false));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_CanClick3D.ToString(), false));

            TCombineProxy.QueryData(_data.type);

            return base.BeforeShow(flag);
        }
        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // Switch2FirstTab here covers the case where the query finished before the show did;
            // otherwise EventQueryDataOK does the fill.
            this.gameObject.SetActive(true);

            Switch2FirstTab();
        }
        /// <summary>
        /// Tab flag of the selected tab, or -1 when none has been chosen yet, in which case
        /// FillTabs picks the first tab.
        /// </summary>
        int curFlag = -1;
        private bool dataFilled;// ui 是否填充完数据
        private uint curProgressID;// ui 主动弹框的id
        protected override void AfterHide(int flag)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_ShowOrHidePets.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_CanClick3D.ToString(), true));
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_EnterOrExitMakingCamera.ToString(), false));
            facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_Return.ToString(), null));
            base.AfterHide(flag);

            // Runs last, after the restore events and base.AfterHide, and removes the combine
            // command from the facade.
            facade.RemoveCmd(UI_CombineCommand.NAME);
        }
        // 点击的加工
        private bool EventOutputOne(params object[] args) {
            // Expects exactly one uint argument, the id to make; any other shape is ignored.
            if (args == null || args.Length != 1)
                return true;
            uint id = (uint)args[0];
            TCombineProxy.CombineOneItem(id, UI_CombineProxy.CombineTypeC2S(_data.type));
            // 恢复ui
            if (curFlag != -1) {
                // Saves the grid's current scroll position before rebuilding the tab, so the list
                // is reloaded from the proxy without jumping.
                SetProgress(curFlag, combineLayout.Inited ? combineLayout.CurProgress() : 0);
                SwitchTab(curFlag);
            }
            return true;
        }
        private bool EventQueryDataOK(params object[] args)
        {
            Switch2FirstTab();
            return true;
        }
        private void Switch2FirstTab() {
            // 页签对应的项数据是异步发送的
            if(TCombineProxy.queryDataIsOK && !dataFilled) {
                dataFilled = true;
                SwitchTab(curFlag);
            }
        }
        /// <summary>
        /// Fills both the tab bar and the tab selection state. Food and Water get no tab bar, so
        /// tabs stays empty and only _tabsData is used to pick curFlag.
        /// </summary>
        private void FillTabs() {
            tabs.Clear();

            _tabsData = TCombineProxy.GetTabsByCombineType( _data.type);
            _rightBtn.gameObject.SetActive(_data.type == UI_CombineProxy.CombineType.Cloth);
            switch (_data.type)
            {
                case UI_CombineProxy.CombineType.Food:
                case UI_CombineProxy.CombineType.Water:
                    {
                        _bg1.gameObject.SetActive(false);
                        _bg2.gameObject.SetActive(true);
                        _tips.localPosition = new Vector3(0, -62, 0);
                        _btnScroll.gameObject.SetActive(false);
                    }
                    break;
                case UI_CombineProxy.CombineType.Cloth:
                case UI_CombineProxy.CombineType.Furniture:
                case UI_CombineProxy.CombineType.MoodClean:
                    {
                        _bg1.gameObject.SetActive(true);
                        _bg2.gameObject.SetActive(false);
                        _tips.localPosition = new Vector3(0, 6, 0);
                        _btnScroll.gameObject.SetActive(true);
                        _btnContent.GetComponent<GridLayoutGroup>().spacing = _data.type == UI_CombineProxy.CombineType.Cloth ? new Vector2(2, 0) : new Vector2(10, 0);
                        (_btnScroll.transform as RectTransform).sizeDelta = _data.type == UI_CombineProxy.CombineType.Cloth ? new Vector2(560, 80) : new Vector2(590, 80);
                        _btnScroll.horizontal = _data.type == UI_CombineProxy.CombineType.Cloth ? true : false;
                        // Old tab buttons are destroyed first, because FillTabs runs again on
                        // every show and every ReShow.
                        UIHelper.DestroyAllChildren(_btnContent, string.Empty);
                        var idx = 0;
                        foreach (UI_CombineProxy.TabData tabData in _tabsData)
                        {
                            var go = UIHelper.CloneGo(_btnContent, _btnPrefab.gameObject);
                            var notSelect = go.transform.FindChild("notSelect/Label").GetComponent<Text>();
                            var select = go.transform.FindChild("select/Label").GetComponent<Text>();
                            notSelect.text = tabData.name;
                            select.text = tabData.name;

                            tabs.Add(new UI_RoomCtrProxy.TabConf(new UI_RoomCtrProxy.TabConf.Conf()
                            {
                                root = go.transform,
                                defaultSelected = IsFirstTab(idx, tabData.flag),
                                flag = tabData.flag,
                                onTabClick = OnTabClick
                            }));
                            idx++;
                        }
                        if (_tabsData.Count < 6) {
                            // 隐藏向右按钮
                            _rightBtn.gameObject.SetActive(false);
                        }
                    }
                    break;
            }

            // Takes the first tab's flag, which assumes the proxy returned at least one tab.
            if (curFlag == -1) //　FillTabs方法合并了配置页签和配置物品的方法
                curFlag = _tabsData[0].flag;
            else {
                if (_tabsData.Count > 5) {
                    // 合成后重新回到FillTabs方法
                    var idx = _tabsData.FindIndex((x)=> {
                        return x.flag == curFlag;
                    }
                    );
                    if (idx != -1) {
                        // Scrolls the tab bar so the current tab is in view. For example, with 8
                        // tabs and the current tab at index 2, the value is 2/3 ≈ 0.67; at index 4
                        // it is 4/3, which is clamped to 1.
                        curTabProgress = Mathf.Clamp01(idx * 1.0f / (_tabsData.Count - 5));
                    }
                }
            }
        }
        private bool IsFirstTab(int idx, int flag)
        {
            // Marks index 0 when no tab is chosen yet, otherwise the tab whose flag matches
            // curFlag.
            return curFlag == -1 && idx == 0 ? true : curFlag != -1 && curFlag == flag ? true : false;
        }

        /// <summary>
        /// Saved grid scroll progress for each tab flag, written when a tab is left or an item is
        /// made, and cleared by ReShow.
        /// </summary>
        Dictionary<int, float> _lastProgress = new Dictionary<int, float>();
        /// <summary>
        /// Tab bar scroll value to apply in SwitchTab; -1 means not computed, so the bar is left as
        /// it is.
        /// </summary>
        float curTabProgress = -1;
        private void SetProgress(int type, float val) {
            if (_lastProgress.ContainsKey(type)) {
                _lastProgress[type] = val;
            }
            else {
                _lastProgress.Add(type, val);
            }
        }
        /// <summary>
        /// An explicit progress of 0 or more wins, then the saved value for the tab, then 0.
        /// </summary>
        private float GetProgress(int type, float progress = -1) {
            if (progress >= 0)return progress;
            if (_lastProgress.ContainsKey(type)) {
                return _lastProgress[type];
            }else {
                return 0;
            }
            
        }
        private void SwitchTab(int flag)
        {
            if (curTabProgress >= 0) {
                // 换重新打开更新进度条
                _btnScroll.horizontalScrollbar.value = curTabProgress;
            }

            curFlag = flag;
            // The UI type is converted with CombineTypeC2S before it is handed to the proxy.
            var datas = TCombineProxy.GetFurnsByFlag(flag, UI_CombineProxy.CombineTypeC2S(_data.type));
            var list = new List<UI_CombineItem.CombineItemInitData>();
            foreach (UI_CombineProxy.CombineData data in datas)
            {
                list.Add(new UI_CombineItem.CombineItemInitData(data, _data.type,flag));
            }
            // Cloth and Furniture get one extra entry with null info at the end, shown as an empty
            // cell that opens the atlas category panel.
            if (_data.type == UI_CombineProxy.CombineType.Cloth || _data.type == UI_CombineProxy.CombineType.Furniture) {
                list.Add(new UI_CombineItem.CombineItemInitData(null,_data.type, flag));
            }
            float progress = -1f;
            if(curProgressID != 0) {
                var idx = list.FindIndex((x) => { return x._info != null && x._info.id == curProgressID; });
                if (idx != -1) {
                    if (list.Count <= 3) {
                        progress = 1;
                    }else {
                        // Maps the target's index to grid progress. For example, with 10 entries
                        // and the target at index 5, progress is 5/7 ≈ 0.71; with 3 or fewer
                        // entries it is 1.
                        progress = Mathf.Clamp01(idx * 1.0f / (list.Count - 3));
                    }
                }
            }
            // The first call builds the layout with the cell size, spacing and view length; later
            // calls only swap in the data and the progress.
            if (!combineLayout.Inited) {
                combineLayout.DoInit(new JLayoutConfig() {
                    prefab = _furnItemPrefab,
                    dir = GridLayoutGroup.Axis.Horizontal,
                    cellSize = new Vector2(178, 230),
                    spacing = new Vector2(16,16),
                    dirCellWidth = 1,
                    dirViewLen = 566,
                    frameWorkCnt=0,
                    progress = GetProgress(flag, progress),
                    bufHalfCnt = 1
                }, list);
            }else {
                combineLayout.RefreshDatas(list, new ModifyConfig() {
                    progress = GetProgress(flag, progress)
                });
            }
            if(curProgressID != 0) {
                StartCoroutine(IE_TryAutoClick(curProgressID));
                // Cleared right after the coroutine starts, so the auto-click happens only once
                // for each InitData.
                curProgressID = 0;
            }
        }
        IEnumerator IE_TryAutoClick(uint id) {
            // Waits until the end of the frame, after this frame's layout refresh; each cell
            // compares the id with its own and clicks itself on a match.
            yield return new WaitForEndOfFrame();
            facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_AutoClickCombineItem.ToString(), id));
        }
        private void OnTabClick(int flag, bool state)
        {
            // A tab becoming selected clears any selected item (id 0) and hides the tip before the
            // grid is rebuilt. A tab becoming deselected only saves its scroll position.
            if (state) {
                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_SelectOneItem.ToString(), (uint)0));
                facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_ShowOrHideTip.ToString(), false));

                SwitchTab(flag);
            }else {
                SetProgress(flag, combineLayout.Inited? combineLayout.CurProgress() : 0);
            }
        }

        private UI_CombineProxy _combineProxy = null;
        /// <summary>
        /// Fetched lazily from the facade under the command's name and cached once found.
        /// </summary>
        private UI_CombineProxy TCombineProxy
        {
            get
            {
                if (_combineProxy == null)
                {
                    _combineProxy = (UI_CombineProxy)facade.GetProxy(UI_CombineCommand.NAME);
                }
                return _combineProxy;
            }
        }
    }
}
