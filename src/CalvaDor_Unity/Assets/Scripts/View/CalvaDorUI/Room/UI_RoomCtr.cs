/*
 * Drives the room-editing side panel: a five-tab scrolling list of furniture items and two
 * floating tips. tip2 has Yes, No and Recycle buttons and follows a dragged item; tip1 has left
 * and right add and remove buttons for decorations. Three conditions must hold before anything
 * shows: Unity awake, InitData from UI_RoomCtrCommand, and the UIRoomCtr_EnterDataIsOK event, in
 * any order; TryWork runs after each one. A tab change rebuilds the list through SwitchTab, which
 * gathers one furniture type, sorts it and feeds UI_RoomMakeLayout; _lastProgress keeps each tab's
 * scroll position. The view works with the room scene only by dispatching facade events and
 * reading shared static state on RoomProxy and RoomScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 布置房间时， 右边 好多大家具（吊灯、摆件、地毯...）子界面
namespace melbeVo
{
    public class UI_RoomCtr : ViewBasic
    {
        #region data

        private Transform ui; // UI子节点， 包含大部分UI
        private Transform closeBtn; // 关闭按钮
        private Transform content; // 内容容器
        private Transform furnItemPrefab; // 家具项目UI预制体
        /// <summary>
        /// _awaked, _inited and _dataOK are the three readiness flags TryWork needs together; they
        /// are only ever set to true, so once the panel has started, each later InitData call
        /// reopens it at once.
        /// </summary>
        private bool _awaked;
        private bool _inited;
        private bool _dataOK;
        private RoomProxy _roomProxy;

        /// <summary>
        /// One TabConf per tab button, built in GameAwake in button order Btn0 to Btn4.
        /// </summary>
        private List<UI_RoomCtrProxy.TabConf> tabs = new List<UI_RoomCtrProxy.TabConf>();
        private UI_RoomCtrProxy.FurnType curFlag = UI_RoomCtrProxy.FurnType.BigFurn;

        private UI_RoomCtrProxy _uiRoomCtrProxy;

        private UI_RoomMakeLayout makeLayout; // 内容排版
        private Dictionary<UI_RoomCtrProxy.FurnType, float> _lastProgress = new Dictionary<UI_RoomCtrProxy.FurnType, float>(); // 不同的tab标签页节点， 当选中别的标签页时， 记录上一个标签页的滚动节点

        private Transform tip2; // !tip1不一样， tip2会跟着拖拽的家具走
        /// <summary>
        /// World position from the last show event, kept so EventTip2RefreshPos can re-project it
        /// without new arguments.
        /// </summary>
        private Vector3 tip2LastWordPos = Vector3.zero;
        private Transform tip2Recycle; // 此时不是tmpItem， 需要从room布置中回收， 多出按钮
        private Transform tip2Yes;
        private Transform tip2No;


        private Transform tip1; // 装潢， 各种左右的提示
        private Transform tip1Left;
        private Transform tip1LeftNo;
        private Transform tip1Right;
        private Transform tip1RightNo;
        private Transform tip1Yes;
        #endregion
        protected override void GameAwake()
        {
            ui = transform.FindChild("UI");
            InitTip1();
            InitTip2();

            furnItemPrefab = ui.FindChild("FurnItem");
            // The template cell stays hidden; SwitchTab hands it to UI_RoomMakeLayout as the
            // prefab.
            furnItemPrefab.gameObject.SetActive(false);

            closeBtn = ui.FindChild("CloseBtn");
            closeBtn.GetChild(x => {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { 
                    clickEvent = OnClickCloseBtn   
                });
			});
            content = ui.FindChild("ScrollView/Viewport/Content");
            // The layout component is added once here; SwitchTab initialises it on first use and
            // only refreshes it afterwards.
            makeLayout = content.gameObject.AddComponent<UI_RoomMakeLayout>();

            tabs.Clear();
            // GetFlag maps each button index to a FurnType value, and only Btn0 starts selected.
            for (int i = 0; i < 5; i++)
            {
                tabs.Add(new UI_RoomCtrProxy.TabConf(new UI_RoomCtrProxy.TabConf.Conf()
                {
                    root = ui.FindChild(string.Format("Btn/Btn{0}", i)),
                    defaultSelected = i == 0 ? true : false,
                    flag = GetFlag(i),
                    onTabClick = OnTabClick
                }));
            }
            
            // Every listener added here is removed in GameOnDestroy with the same handler.
            facade.AddEvent(Event_Enum.UIRoomCtr_ShowOrHideWallFloorTip.ToString(),  EventShowOrHideWallFloorTip);
            facade.AddEvent(Event_Enum.UIRoomCtr_ShowOrHideFurnTip.ToString(), EventShowOrHideFurnTip);
            facade.AddEvent(Event_Enum.UIRoomCtr_Tip2RefreshPos.ToString(), EventTip2RefreshPos);
            facade.AddEvent(Event_Enum.UIRoomCtr_Exit.ToString(), EventExit);
            facade.AddEvent(Event_Enum.UIRoomCtr_EnterDataIsOK.ToString(),EventEnterDataIsOK);
            facade.AddEvent(Event_Enum.Room_RefreshCtrListAfterChange.ToString(), EventRefreshCtrListAfterChange);

            // 每次进来都是从'大家具'开始
            curFlag = UI_RoomCtrProxy.FurnType.BigFurn;
            _awaked = true;
            // Sends the furniture query request on every awake; TryWork follows so that whichever
            // readiness flag is set last starts the panel.
            TUIRoomCtrProxy.QueryData(); // do queryData
            TryWork();

        }
        /// <summary>
        /// Index 0 gives BigFurn (2), index 1 gives SmallFurn (1), and any other index gives idx +
        /// 1, so indexes 2, 3 and 4 give WallHanging (3), Facilities (4) and Decoration (5).
        /// </summary>
        private int GetFlag(int idx)
        {
            if (idx == 0) return (int)UI_RoomCtrProxy.FurnType.BigFurn;
            else if (idx == 1) return (int)UI_RoomCtrProxy.FurnType.SmallFurn;
            else return idx + 1;
        }

        /// <summary>
        /// The data argument is never read; the call only sets the readiness flag and tries to
        /// start.
        /// </summary>
        public override void InitData(IData data)
        {
            _inited = true;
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
            facade.RemoveEvent(Event_Enum.UIRoomCtr_ShowOrHideWallFloorTip.ToString(), EventShowOrHideWallFloorTip);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_ShowOrHideFurnTip.ToString(), EventShowOrHideFurnTip);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_Tip2RefreshPos.ToString(), EventTip2RefreshPos);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_Exit.ToString(), EventExit);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_EnterDataIsOK.ToString(), EventEnterDataIsOK);
            facade.RemoveEvent(Event_Enum.Room_RefreshCtrListAfterChange.ToString(), EventRefreshCtrListAfterChange);
        }


        /// <summary>
        /// 各种异步数据已准快的情况下， 都有才开始工作
        /// </summary>
        private void TryWork()
        {
            // Returns until all three flags are set; after that, each call re-enters edit mode,
            // shows the panel and rebuilds the current tab.
            if (!_awaked || !_inited || !_dataOK) return;
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), true));
            gameObject.SetActive(true);
            SwitchTab(curFlag);
        }


        /// <summary>
        /// Pairs each FurnitureVO of the given type with the room's furniture record and placed
        /// count, sorts the pairs with SwapData, then either initialises the layout (first call,
        /// scroll at 0) or refreshes it with the progress saved for that type.
        /// </summary>
        private void SwitchTab(UI_RoomCtrProxy.FurnType type)
        {
            curFlag = type;
            List<FurnitureVO> furnsForSort_List = UI_RoomCtrProxy.GetFurnsByType(type);
            List<UI_FurnItem.FurnItemInitData> datas = new List<UI_FurnItem.FurnItemInitData>();
            uint id = 0;
            foreach (FurnitureVO vo in furnsForSort_List)
            {
                // Only the first value of the comma-separated vo.id is used as the id for both
                // room lookups.
                id = UIHelper.StringToTArray<uint>(vo.id, ',')[0];
                datas.Add(new UI_FurnItem.FurnItemInitData(
                    vo: vo,
                    furn: TRoomProxy.GetFurnByID(id, true),
                    setCnt: TRoomProxy.GetFurnSetCnt(id)));
            }
            UI_RoomCtrProxy.SortData<UI_FurnItem.FurnItemInitData>(datas, SwapData);
            if (!makeLayout.Inited)
            {
                // The layout config is passed only on this first call; later calls keep it and
                // change only the data and scroll progress.
                makeLayout.DoInit(new JLayoutConfig()
                {
                    prefab = furnItemPrefab,
                    dir = GridLayoutGroup.Axis.Horizontal,
                    cellSize = new Vector2(178, 230),
                    spacing = new Vector2(16, 16),
                    dirCellWidth = 1,
                    dirViewLen = 566,
                    frameWorkCnt = 0,
                    progress = 0f,
                    bufHalfCnt = 1
                },
                datas);
            }
            else
            {
                makeLayout.RefreshDatas(datas, new ModifyConfig() {
                    progress = GetProgress(type),
                });
            }
        }

        public static int CmpOne(UI_FurnItem.FurnItemInitData a, UI_FurnItem.FurnItemInitData b)
        {
            // 首先按照amt排序， a大于b， 1
            if (a._furn.amt < b._furn.amt)
            {
                return 1;
            }
            else if (a._furn.amt == b._furn.amt && a._furn.id > b._furn.id)
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Swap test for SortData: true puts b ahead of a, which gives amt descending and, for
        /// equal amt, lower id first. For example, amt 3 against 5 swaps, amt 4 id 9 against amt 4
        /// id 7 swaps, and amt 5 against 3 stays.
        /// </summary>
        private bool SwapData(UI_FurnItem.FurnItemInitData a, UI_FurnItem.FurnItemInitData b)
        {
            // 首先按照amt排序， a大于b， 1
            if (a._furn.amt < b._furn.amt)
            {
                return true;
            }
            else if (a._furn.amt == b._furn.amt && a._furn.id > b._furn.id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores or overwrites the scroll progress remembered for a tab type.
        /// </summary>
        private void SetProgress(UI_RoomCtrProxy.FurnType type, float val)
        {
            if (_lastProgress.ContainsKey(type))
            {
                _lastProgress[type] = val;
            }
            else
            {
                _lastProgress.Add(type, val);
            }
        }
        /// <summary>
        /// A type never stored returns 0, so the first visit to a tab starts at the beginning of
        /// the list.
        /// </summary>
        private float GetProgress(UI_RoomCtrProxy.FurnType type)
        {
            if (_lastProgress.ContainsKey(type))
            {
                return _lastProgress[type];
            }
            else return 0f;
        }

        #region tip1
        private void InitTip2()
        {
            // tip2 starts hidden; EventShowOrHideFurnTip shows it and decides whether Recycle is
            // visible.
            tip2 = transform.FindChild("UI/tip2"); // 按钮整体
            tip2.gameObject.SetActive(false);
            tip2Recycle = tip2.FindChild("Recycle"); // 回收按钮
            tip2Yes = tip2.FindChild("Yes");
            tip2No = tip2.FindChild("No");

            UGUIEventListener.Get(tip2Yes.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                #region new deal

                // A selected facility is placed without the overlap check. Other furniture is
                // placed only when FurnitureShadow reports it can be set; otherwise an overlap
                // message shows and the tip stays open.
                if (RoomProxy.m_SelectFacilities)
                {
                    tip2.gameObject.SetActive(false);
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_SetOneFurn.ToString(), RoomProxy.m_SelectId));
                }
                else if (FurnitureShadow.Inst.CanSet)
                {
                    tip2.gameObject.SetActive(false);
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_SetOneFurn.ToString(), RoomProxy.m_SelectId));
                    // Only the non-facility placement also notifies UI_GameGuider with its step
                    // key.
                    UI_GameGuider.CheckUIGameGuider("10062");
                }
                else
                {
                    MessageBox.SendSimpleMsg("重叠");
                }

                #endregion

            };
            UGUIEventListener.Get(tip2No.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                #region new deal

                // A facility dispatches UIRoomCtr_CancelFacilities, an item with m_SelectNew false
                // goes through Room_CancelSetFurn, and a new item is sent to the package; in each
                // case the tip then hides and the selection is cleared.
                if (RoomProxy.m_SelectFacilities)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_CancelFacilities.ToString(), RoomProxy.m_SelectId));
                }
                else if (!RoomProxy.m_SelectNew)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_CancelSetFurn.ToString(), RoomProxy.m_SelectId));
                }
                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_SetFurn2Package.ToString(), RoomProxy.m_SelectId));
                }
                tip2.gameObject.SetActive(false);
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));

                #endregion

            };
            UGUIEventListener.Get(tip2Recycle.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                // Recycle sends the selected item to the package whatever its kind, then hides the
                // tip and clears the selection like the other buttons.
                facade.DispatchEvent(new GameEvent(Event_Enum.Room_SetFurn2Package.ToString(), RoomProxy.m_SelectId));
                tip2.gameObject.SetActive(false);
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));
            };
        }

        private void Tip2Refresh2Pos(Vector3 worldPos)
        {
            // Converts the world point to tip2's local position on the canvas, so the tip sits
            // over that point.
            worldPos = UIHelper.PosWorld2Canvas(worldPos, GameConfig.CANVAS, tip2);
            tip2.localPosition = worldPos;
        }

        /// <summary>
        /// Guards each + click on tip1: refuses when _tmpYesCnt has reached amt, or when _tmpYesCnt
        /// plus setCnt reaches setCntLimit. With amt 2, setCnt 1, setCntLimit 3 and _tmpYesCnt 1,
        /// both checks pass (1 &lt; 2, 1 + 1 = 2 &lt; 3); at _tmpYesCnt 2 the first check fails.
        /// </summary>
        private bool JudgeAmount()
        {
            if (RoomScene._tmpYesCnt >= RoomScene._tmpSelectData._furn.amt)
            {
                MessageBox.SendSimpleMsg("拥有数量不足");
                return false;
            }
            if (RoomScene._tmpYesCnt + RoomScene._tmpSelectData._setCnt >= RoomScene._tmpSelectData._vo.setCntLimit)
            {
                MessageBox.SendSimpleMsg("已到达放置数量上限");
                return false;
            }
            return true;
        }
        #endregion

        #region tip2
        private void InitTip1()
        {
            tip1 = transform.FindChild("UI/tip1"); // 按钮整体
            tip1.gameObject.SetActive(false);
            tip1Left = tip1.FindChild("Left"); // +
            tip1Right = tip1.FindChild("Right"); // +
            tip1LeftNo = tip1.FindChild("LeftNo"); // -
            tip1RightNo = tip1.FindChild("RightNo"); // -
            tip1Yes = tip1.FindChild("Yes"); // Yes

            // Each side shows either its + or its - button: + raises _tmpYesCnt after JudgeAmount
            // and swaps to -, while - lowers it and swaps back to +.
            UGUIEventListener.Get(tip1Left.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                if (!JudgeAmount()) return;
                RoomScene._tmpYesCnt++; // left加1
                tip1Left.gameObject.SetActive(false);
                tip1LeftNo.gameObject.SetActive(true);
                TipSelect(true, true);
            };

            UGUIEventListener.Get(tip1LeftNo.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                RoomScene._tmpYesCnt--; // left减1
                tip1Left.gameObject.SetActive(true);
                tip1LeftNo.gameObject.SetActive(false);
                TipSelect(true, false);
            };

            UGUIEventListener.Get(tip1Right.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                if (!JudgeAmount()) return;
                RoomScene._tmpYesCnt++; // right加1
                tip1Right.gameObject.SetActive(false);
                tip1RightNo.gameObject.SetActive(true);
                TipSelect(false, true);
            };

            UGUIEventListener.Get(tip1RightNo.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                RoomScene._tmpYesCnt--;// right减1
                tip1Right.gameObject.SetActive(true);
                tip1RightNo.gameObject.SetActive(false);
                TipSelect(false, false);
            };

            UGUIEventListener.Get(tip1Yes.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += go =>
            {
                // Commits the temporary decoration choice through UIRoomCtr_TmpYes with no
                // argument, then hides tip1 and clears the selection.
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpYes.ToString(), null));
                tip1.gameObject.SetActive(false);
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));
            };
        }


        /// <summary>
        /// 左右调整
        /// left or right, add or remove
        /// </summary>
        /// <param name="left"></param>
        /// <param name="select"></param>
        private void TipSelect(bool left, bool select)
        {
            // Acts only on a selected decoration: id 0 means nothing is selected, and any other
            // type returns before any event. GetHashCode on the enum gives its int value, 5 for
            // Decoration, which is compared with vo.type.
            if (RoomScene._tmpSelectId == 0) return;
            FurnitureVO vo = DataBase.GetData<FurnitureVO>(RoomScene._tmpSelectId.ToString());
            if (vo.type != UI_RoomCtrProxy.FurnType.Decoration.GetHashCode())
            {
                return;
            }
            // Floor and wall split into left and right arenas; for a carpet, left means CarpetYES
            // and right means CarpetNO. Any other setType leaves None but still dispatches the
            // events below, and sounds play only when adding.
            RoomMap.SetType setType = (RoomMap.SetType)vo.setType;
            RoomMap.SetArenaType setArena = RoomMap.SetArenaType.None;

            switch (setType)
            {
                case RoomMap.SetType.LeftOrRightFloor:
                    if (select) GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.set_floor);
                    setArena = left ? RoomMap.SetArenaType.FloorLeft : RoomMap.SetArenaType.FloorRight;
                    break;
                case RoomMap.SetType.LeftOrRightWall:
                    if (select) GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.set_wall);
                    setArena = left ? RoomMap.SetArenaType.WallLeft : RoomMap.SetArenaType.WallRight;
                    break;
                case RoomMap.SetType.Carpet:
                    setArena = left ? RoomMap.SetArenaType.CarpetYES : RoomMap.SetArenaType.CarpetNO;
                    break;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_AdjustCamera2SeeDecoration.ToString(), left, setType)); // 左右调整家具时镜头自动转到左右
            if (select) facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurn.ToString(), vo.id, setArena)); // 临时选中这个家具
            else facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(), setArena, false)); // 临时回放或放回临时
        }

        #endregion

        #region eventhandle
        private bool EventShowOrHideFurnTip(object[] args)
        {
            // args[0] is the bool visibility, args[1] the Vector3 world position and args[2] the
            // bool for Recycle. With fewer than three entries the tip only shows or hides, keeping
            // its previous position and Recycle state.
            if (args == null || args.Length < 1)
                return true;
            bool state = (bool)args[0];
            tip2.gameObject.SetActive(state);
            if (!state || args.Length < 3)
                return true;
            Vector3 worldPos = (Vector3)args[1];
            tip2LastWordPos = worldPos;
            Tip2Refresh2Pos(tip2LastWordPos);
            bool recycle = (bool)args[2];
            tip2Recycle.gameObject.SetActive(recycle);
            return true;
        }
        private bool EventTip2RefreshPos(object[] args)
        {
            // Re-projects the stored world position only while tip2 is visible.
            if (!tip2.gameObject.activeSelf)
                return true;
            Tip2Refresh2Pos(tip2LastWordPos);
            return true;
        }
        private bool EventExit(object[] args)
        {
            // Exiting by event takes the same path as the close button.
            OnClickCloseBtn(null);
            return true;
        }
        private bool EventRefreshCtrListAfterChange(object[] args)
        {
            // Saves the current scroll progress before rebuilding the same tab, so the refreshed
            // list keeps its place instead of starting at 0.
            SetProgress(curFlag, makeLayout.Inited ? makeLayout.CurProgress() : 0f);
            SwitchTab(curFlag);
            return true;
        }
        private bool EventEnterDataIsOK(object[] args)
        {
            _dataOK = true;
            TryWork();
            return true;
        }
        private bool EventShowOrHideWallFloorTip(object[] args)
        {
            // Needs exactly one bool; showing always resets both sides to their + buttons.
            if (args == null || args.Length != 1) return true;
            bool state = (bool)args[0];
            tip1.gameObject.SetActive(state);
            if (state)
            {
                tip1Left.gameObject.SetActive(true);
                tip1Right.gameObject.SetActive(true);
                tip1LeftNo.gameObject.SetActive(false);
                tip1RightNo.gameObject.SetActive(false);
            }
            return true;
        }

        /// <summary>
        /// TabConf reports both halves of a tab change. On selection this clears the current item,
        /// returns temporary furniture and switches the list; on deselection it stores the layout's
        /// current progress under that tab's flag.
        /// </summary>
        private void OnTabClick(int flag, bool state)
        {
            if (state)
            {
                // 点击新的tab前， 先选中道具状态变为无， 临时放置的生成道具消失， 替换的临时家具变回原状
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurnItem.ToString(), "0"));
                facade.DispatchEvent(new GameEvent(Event_Enum.Room_BackTmpFurns.ToString(), null)); // 退出这几个tab前要回收临时道具
                SwitchTab((UI_RoomCtrProxy.FurnType)flag);
            }
            else
            {
                SetProgress((UI_RoomCtrProxy.FurnType)flag, makeLayout.Inited ? makeLayout.CurProgress() : 0f);
            }
        }

        private void OnClickCloseBtn(GameObject go)
        {
            // Leaves edit mode, hides the panel and removes UI_RoomCtrCommand from the facade.
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), false));
            gameObject.SetActive(false);
            facade.RemoveCmd(UI_RoomCtrCommand.NAME);
        }
        #endregion

        #region getter
        /// <summary>
        /// Both proxy getters look the proxy up on the facade on first use and reuse the cached
        /// reference afterwards.
        /// </summary>
        RoomProxy TRoomProxy
        {
            get
            {
                if (_roomProxy == null)
                {
                    _roomProxy = (RoomProxy)facade.GetProxy(RoomCommand.NAME);
                }
                return _roomProxy;
            }
        }
        UI_RoomCtrProxy TUIRoomCtrProxy
        {
            get
            {
                if (_uiRoomCtrProxy == null)
                {
                    _uiRoomCtrProxy = (UI_RoomCtrProxy)facade.GetProxy(UI_RoomCtrCommand.NAME);
                }
                return _uiRoomCtrProxy;
            }
        }
        #endregion
    }
}
