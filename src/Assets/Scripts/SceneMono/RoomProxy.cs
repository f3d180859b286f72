/*
 * Holds the client-side state for either the player's own room or a friend's room, and keeps it in
 * step with server replies: placed layouts, owned furniture counts, fragment counts and pets.
 * Requests go out through the C2S_* request objects from QueryData, PutOnFurn, TakeOffFurn and
 * LoadInitData. The local lists change only when the matching reply handler registered in OnCreate
 * runs. _dataIsOK controls the first Room_QueryDataOK dispatch, which comes either straight from a
 * query reply or, when a default layout had to be requested, from the later put-on reply. Many
 * fields are static, so the floor, selection flags, the four RoomMap grids and registerData are
 * shared by every caller, and InitData resets most of them on each OnCreate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class RoomProxy : ProxyBasic
    {
        //是否可以拉动的速度修正值
        public const float AdjustFurn2WallPar = 0.1f;

        //物体出屏的阀值
        public const float OutScreenJudgeFactor = 50.0f;

        //物体出屏的速度修正值
        public const float OutScreenDragFactor = 5.0f;

        //一层楼的高度
        public const float HouseHeight = 4.6f;

        //场景中有两个房子节点
        public const int HOUSE_NODE_CNT = 2;

        //地图坐标的最小刻度
        public const float MapGridUnityLen = 0.5f;

        /// <summary>
        /// Half of the 0.5 grid step, so 0.25.
        /// </summary>
        public const float MapGridUnityLenHalf = MapGridUnityLen / 2f;

        public const bool MultiFloors = false;

        //是否会写完Query的Rsp程序
        private bool _dataIsOK = false;

        public static UnityEngine.UI.Text p1 = null;
        public static UnityEngine.UI.Text p2 = null;
        public static UnityEngine.UI.Text p3 = null;
        public static UnityEngine.UI.Text p4 = null;

        //只允许点击某个农田（商店开启时有用）
        private string onlyClickFurnId = string.Empty;

        //宠物列表
        public List<proto.Pet> petList = new List<proto.Pet>();

        public RoomProxy(string NAME) : base(NAME) { }

        /// <summary>
        /// Describes whose room is shown. QueryData reads is_mine, friend and friend_id, and the
        /// reply handlers write the chest and evaluation fields into it.
        /// </summary>
        public class RegisterData
        {
            //好友ID
            public uint friend_id;
            //好友
            public proto.Friend friend;

            //我是否自己
            public bool is_mine = true;

            //合成
            public UI_Combine.CombineInitData combineData = new UI_Combine.CombineInitData();

            //宝箱
            public NEST_CHEST_STATE chest;

            //评价个数
            public int evaluate_count;
            //评价分数
            public float evaluate_grade;

            //宝箱家具id
            public UInt64 chest_furn;
        };
        /// <summary>
        /// Static, so every caller shares one instance. InitData does not reset it, so values from
        /// an earlier visit stay until they are overwritten.
        /// </summary>
        public static RegisterData registerData = new RegisterData();

        public static uint _lastSetFurnId = 0;
        /// <summary>
        /// Filled by InitData from the first comma-separated value of parameters 600003, 600002 and
        /// 600004.
        /// </summary>
        public static uint DefaultDecorationWall = 0;
        public static uint DefaultDecorationFloor = 0;
        public static uint DefaultDecorationCarpet = 0;

        //布置表
        private List<FurnitureLayout> _layoutList = new List<FurnitureLayout>();
        //家具列表
        private List<Furniture> _furnList = new List<Furniture>();
        //家具碎片列表
        private List<Atlas> _furnAtlasList = new List<Atlas>();

        //上下楼的中
        public static bool UpDowning = false;
        //编辑模式
        public static bool EditorMode = false;
        /// <summary>
        /// Selection state. InitData resets these four to 0, true, false and false.
        /// </summary>
        public static UInt32 m_SelectId = 0;
        public static bool m_SelectOK = true;

        public static bool m_SelectNew = false;

        public static bool m_SelectFacilities = false;

        //设施坐标容器
        public static RoomMap m_LeftSideWall = new RoomMap();
        /// <summary>
        /// The four grids are initialised in InitData and looked up by arena type through GetMap.
        /// </summary>
        public static RoomMap m_Wall = new RoomMap();
        public static RoomMap m_RightSideWall = new RoomMap();
        public static RoomMap m_FloorWall = new RoomMap();

        //1/2
        public static int curHouseNodeIdx = 0;
        //0 1 2
        public static int curFloor = 0;

        //初始创建对象时调用
        public override void OnCreate()
        {
            // Handlers are registered before InitData runs. OnDispose removes the same seven
            // pairs, so any handler added here must also be removed there.
            facade.AddEvent(Event_Enum.Room_QueryRsp.ToString(), EventQueryRsp);
            facade.AddEvent(Event_Enum.Room_QueryRspFriend.ToString(), EventQueryRspFriend);
            facade.AddEvent(Event_Enum.Room_PutOnRsp.ToString(), EventPutOnRsp);
            facade.AddEvent(Event_Enum.Room_TakeOffRsp.ToString(), EventTakeOffRsp);
            facade.AddEvent(Event_Enum.Farm_SetOnlyClickFarmGridID.ToString(), EventSetOnlyClickFarmGridID);
            facade.AddEvent(Event_Enum.Shop_Buy_rsp.ToString(), EventShopBuyRsp);
            facade.AddEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);

            // Reads three ParamVO entries without checking that they exist, then resets the static
            // room state.
            InitData();
        }

        //释放时调用
        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Room_QueryRsp.ToString(), EventQueryRsp);
            facade.RemoveEvent(Event_Enum.Room_QueryRspFriend.ToString(), EventQueryRspFriend);
            facade.RemoveEvent(Event_Enum.Room_PutOnRsp.ToString(), EventPutOnRsp);
            facade.RemoveEvent(Event_Enum.Room_TakeOffRsp.ToString(), EventTakeOffRsp);
            facade.RemoveEvent(Event_Enum.Farm_SetOnlyClickFarmGridID.ToString(), EventSetOnlyClickFarmGridID);
            facade.RemoveEvent(Event_Enum.Shop_Buy_rsp.ToString(), EventShopBuyRsp);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
        }

        #region 工具方法
        //房间是否可以摄像机移动
        public bool RoomCameraUsefull()
        {
            // Camera movement is allowed only while EventSetOnlyClickFarmGridID has set no
            // single-item click restriction.
            if (string.IsNullOrEmpty(onlyClickFurnId) == true)
            {
                return true;
            }
            return false;
        }

        //查询家具是否可以点击
        public bool FurnCanClick(string id)
        {
            // With no restriction every id is clickable. Otherwise only an id whose string equals
            // onlyClickFurnId is clickable.
            if (string.IsNullOrEmpty(onlyClickFurnId) == true)
            {
                return true;
            }
            if (onlyClickFurnId.Equals(id))
            {
                return true;
            }
            return false;
        }

        //显示宝箱对话框
        public void ShowChestUI()
        {
            UI_EvaluateStarMediator.ShowPanel();
        }

        //查询数据
        public void QueryData()
        {
            // Own room: one furniture query, whose reply arrives in EventQueryRsp. Friend room: a
            // nest query answered by EventQueryRspFriend, plus a player-info query when the friend
            // object is not yet known.
            if (registerData.is_mine == true)
            {
                C2S_FURNITURE_QUERY_REQ req = new C2S_FURNITURE_QUERY_REQ();
                req.execute();
            }
            else
            {
                // A known friend object overrides friend_id, so the nest query targets that
                // friend.
                if (registerData.friend != null)
                {
                    registerData.friend_id = registerData.friend.id;
                }

                if (registerData.friend == null)
                {
                    // The reply reaches EventQueryInfoRsp, which stores the friend only if its id
                    // matches friend_id.
                    C2S_SNS_FRIENDS_QUERY_REQ.SnsFriendsQueryReqData reqInfo = new C2S_SNS_FRIENDS_QUERY_REQ.SnsFriendsQueryReqData();
                    reqInfo.player_id = registerData.friend_id;
                    C2S_SNS_FRIENDS_QUERY_REQ req = new C2S_SNS_FRIENDS_QUERY_REQ();
                    req.execute(reqInfo);
                }

                // Sent even while the info query is pending. The two replies are handled
                // independently.
                C2S_SNS_NEST_QUERY_REQ.SnsNestQueryReqData reqData = new C2S_SNS_NEST_QUERY_REQ.SnsNestQueryReqData();
                reqData.player_id = registerData.friend_id;
                C2S_SNS_NEST_QUERY_REQ q = new C2S_SNS_NEST_QUERY_REQ();
                q.execute(reqData);
            }
        }

        //计算碎片的综合
        public int CalFurnAtlasCount(uint furn_id)
        {
            //计算总数量
            int count = 0;
            // A null or empty fragment list gives 0, and so does a furniture id with no matching
            // fragment entry.
            if (_furnAtlasList == null || _furnAtlasList.Count <= 0)
            {
                count = 0;
            }
            else
            {
                Atlas a = _furnAtlasList.Find(delegate (Atlas x)
                {
                    // Fragment entries use the furniture id plus 1000000, so furniture 2005 is
                    // looked up as fragment id 1002005.
                    return x.id == furn_id + 1000000;
                });
                if (a != null)
                {
                    count = a.amt;
                }
            }
            return count;
        }

        #endregion

        #region 接收返回
        //玩家信息查询
        bool EventQueryInfoRsp(object[] args)
        {
            // Every handler returns true whether or not it acts, and it ignores an argument array
            // that is null or does not hold exactly one item.
            if (args == null || args.Length != 1)
                return true;

            Friend f = (Friend)args[0];
            // Only the first matching reply fills the friend. Later replies are ignored while a
            // friend is set.
            if (registerData.friend != null)
                return true;
            if (f.id != registerData.friend_id)
                return true;

            registerData.friend = f;
            return true;
        }
        
        //处理设置农田ID
        bool EventSetOnlyClickFarmGridID(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            // The string "-1" runs the guide check and then clears the restriction. Any other
            // value becomes the only clickable id.
            onlyClickFurnId = (string)args[0];
            if (onlyClickFurnId.Equals("-1"))
            {
                UI_GameGuider.CheckUIGameGuider("10042");
                onlyClickFurnId = string.Empty;
            }
            return true;
        }

        //处理查询好友信息返回
        bool EventQueryRspFriend(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            // Replaces the layout and pets wholesale. _furnList is left untouched, so the
            // furniture counts still come from the player's own data.
            SNS_NEST_QUERY_RSP rsp = (SNS_NEST_QUERY_RSP)args[0];
            _layoutList = rsp.layout;
            petList = rsp.pet_list;
            registerData.chest = rsp.chest;
            registerData.evaluate_count = rsp.evaluate_count;
            registerData.evaluate_grade = rsp.evaluate_grade;

            // With is_mine false, LoadInitData builds a default layout locally from the parameter
            // table instead of sending a request.
            if (_layoutList == null || _layoutList.Count <= 0)
            {
                LoadInitData();
            }
            // The friend path always marks the data ready, whether or not a default layout was
            // built.
            _dataIsOK = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryDataOK.ToString(), null));
            return true;
        }

        //收到购买家具的返回
        bool EventShopBuyRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            SHOP_BUY_RSP rsp = (SHOP_BUY_RSP)args[0];
            if (rsp == null)
                return true;
            if (rsp.res_list == null || rsp.res_list.Count <= 0)
                return true;
            // Each purchased resource either adds to an existing count or creates a new entry. For
            // example, owning 2 of id 40 and buying 3 leaves 5. Ids without a FurnitureVO record
            // are skipped and raise no Room_BuyFurn event.
            foreach (Res r in rsp.res_list)
            {
                //查看是否在列表中
                Furniture _f = _furnList.Find(delegate (Furniture x)
                {
                    return x.id == r.id;
                });
                if (_f != null)
                {
                    _f.amt += r.amount;
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_BuyFurn.ToString(), new object[] { r.id }));
                    continue;
                }
                var keyId = r.id;
                if (DataBase.HasData<FurnitureVO>(keyId.ToString()) == false)
                    continue;
                _furnList.Add(new Furniture
                {
                    id = r.id,
                    amt = r.amount
                });
                facade.DispatchEvent(new GameEvent(Event_Enum.Room_BuyFurn.ToString(), new object[] { r.id }));
            }
            return true;
        }
        
        //处理查询返回
        bool EventQueryRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            // The lists are replaced by the reply's lists, not merged, so any earlier local
            // changes are dropped.
            FURNITURE_QUERY_RSP rsp = (FURNITURE_QUERY_RSP)args[0];
            _layoutList = rsp.layout_list;
            _furnList = rsp.list;
            _furnAtlasList = rsp.atlas_list;
            petList = rsp.pet_list;
            registerData.evaluate_count = rsp.evaluate_count;
            registerData.evaluate_grade = rsp.evaluate_grade;
            // A repeat query after the room has loaded only notifies the controller. The
            // Room_QueryDataOK path is for the first load.
            if (_dataIsOK)
            {
                //1 进入房间，第一次的返回就是有该协议，则刷新完成，直接发送，由RoomController来处理
                facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_EnterDataIsOK.ToString(), null));
            }
            else
            {
                //2 进入room
                if ((rsp.layout_list == null || rsp.layout_list.Count <= 0) && rsp.list != null && rsp.list.Count > 0)
                {
                    //布置表为零，家具表不为零，则放置默认布局。前段强制的。
                    if (LoadInitData() == false)
                    {
                        // No default layout could be built because the parameter is missing or no
                        // owned furniture matches its entries, so the room opens without one.
                        _dataIsOK = true;
                        facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryDataOK.ToString(), null));
                    }
                    else
                    {
                        //如果发送了请求，则等下一个协议返回时会关闭等待状态
                    }
                }
                else
                {
                    // Either a layout exists or there is no furniture to place, so the data is
                    // usable as it stands.
                    _dataIsOK = true;
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryDataOK.ToString(), null));
                }
            }
            return true;
        }

        //加载初始化数据
        bool LoadInitData()
        {
            #region 加载家具布置
            // Parameter 600001 holds the default layout as ';'-separated entries, and each entry
            // is parsed by Str2Entry.
            string key = "600001";
            if (DataBase.HasData<ParamVO>(key) == false)
                return false;
            ParamVO initData = DataBase.GetData<ParamVO>(key);
            if (string.IsNullOrEmpty(initData.functionValue))
                return false;
            C2S_FURNITURE_PUT_ON_REQ.FurniturePutOnReqData reqData = new C2S_FURNITURE_PUT_ON_REQ.FurniturePutOnReqData();
            reqData.list = new List<FURNITURE_PUT_ON_REQ.ENTRY>();
            string[] strArr01 = UIHelper.StringToTArray<string>(initData.functionValue, ';');//家具之间分割用;
            foreach (string str in strArr01)
            {
                FURNITURE_PUT_ON_REQ.ENTRY e = Str2Entry(str);
                if (e != null && e.id != 0)
                {
                    reqData.list.Add(e);
                }
            }
            // Returns false when no entry survives parsing, so the caller finishes loading without
            // sending a request.
            if (reqData.list.Count <= 0)
                return false;
            if (registerData.is_mine == true)
            {
                // Own room: the layout is created by the server. EventPutOnRsp later fills
                // _layoutList and sets _dataIsOK.
                C2S_FURNITURE_PUT_ON_REQ req = new C2S_FURNITURE_PUT_ON_REQ();
                req.execute(reqData);
            }
            else
            {
                //本地添加
                _layoutList = new List<FurnitureLayout>();
                // Uniq ids are built as furn_id<<32 plus a counter starting at 1. For example, the
                // first entry, for furniture 7, gets 7*2^32+1 = 30064771073.
                UInt64 uniq_id_base = 1;
                foreach (FURNITURE_PUT_ON_REQ.ENTRY e in reqData.list)
                {
                    _layoutList.Add(new FurnitureLayout
                    {
                        uniq_id = ID2UniqID(e.id, uniq_id_base),
                        place = e.place
                    });
                    uniq_id_base++;
                }
            }
            #endregion
            return true;
        }

        //字符串解析成FURNITURE_PUT_ON_REQ.ENTRY
        //key格式：菜圃id,category,x|y|z
        FURNITURE_PUT_ON_REQ.ENTRY Str2Entry(string str)
        {
            // The place starts on floor 0 at the origin, and any field missing from the string
            // keeps these defaults.
            FURNITURE_PUT_ON_REQ.ENTRY ret = new FURNITURE_PUT_ON_REQ.ENTRY();
            ret.place = new Place{
                floor = 0,
                pos = new Vec3()
            };
            string[] strArr = UIHelper.StringToTArray<string>(str, ',');
            if (strArr.Length > 0)
            {
                // Only the first value of the first field is used as the id. An id of 0 rejects
                // the whole entry.
                ret.id = UIHelper.StringToTArray<uint>(strArr[0], ',')[0];
                if (ret.id == 0)
                {
                    return null;
                }

                // For the player's own room, an id not already in _furnList is logged and dropped.
                // _furnList must therefore be loaded before LoadInitData runs, as EventQueryRsp
                // does.
                if (registerData.is_mine == true && _furnList.Exists(delegate (Furniture x)
                {
                    return x.id == ret.id;
                }) == false)
                {
                    DebugTool.LogOrange(string.Format("送的家具{0}不在初始化表", ret.id));
                    return null;
                }
            }
            if (strArr.Length > 1)
            {
                // The second field is the placement type.
                ret.place.type = UIHelper.StringToTArray<int>(strArr[1], ',')[0];
            }
            if (strArr.Length > 2)
            {
                // The third field is x|y|z, and each part is cast to int, which truncates toward
                // zero. So "12,3,4|0|2" gives id 12, type 3 and position (4,0,2).
                Vector3 v3 = UIHelper.String2Vector3(strArr[2], '|');
                ret.place.pos.x = (int)v3.x;
                ret.place.pos.y = (int)v3.y;
                ret.place.pos.z = (int)v3.z;
            }
            return ret;
        }

        //处理放置家具返回
        bool EventPutOnRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            FURNITURE_PUT_ON_RSP rsp = (FURNITURE_PUT_ON_RSP)args[0];
            if (rsp == null)
                return true;
            // Each entry may update or add a layout, and may adjust stock when it replaced a
            // different furniture type.
            foreach (FURNITURE_PUT_ON_RSP.ENTRY en in rsp.list)
            {
                //取出布局
                if (en.layout != null)
                {
                    // A known uniq id means the item was moved, so only its place changes.
                    FurnitureLayout lay = _layoutList.Find(delegate (FurnitureLayout x)
                    {
                        return x.uniq_id == en.layout.uniq_id;
                    });
                    if (lay != null)
                    {
                        lay.place = en.layout.place;
                    }
                    else
                    {
                        _layoutList.Add(en.layout);
                        //通知自己添加家具
                        if (_dataIsOK)
                        {
                            // No per-item event is sent during the first load. The
                            // Room_QueryDataOK dispatch below covers the whole set.
                            facade.DispatchEvent(new GameEvent(Event_Enum.Room_SetFurnUniqID.ToString(), new object[] { en.layout.uniq_id }));
                        }
                    }
                }

                //家具扣除添加
                UInt32 replaceId = UniqID2ID(en.replaced);
                // With nothing replaced, replaced is 0, so replaceId is 0. The remove call and the
                // add call then return early, and only the placed type loses one: placing
                // furniture 9 with 3 in stock leaves 2. Replacing furniture 5 with 9 removes 5's
                // layout, returns one 5 and takes one 9. A same-type swap changes no counts.
                if (replaceId != en.id && en.id != 0)
                {
                    RemoveOneFurnLayout(en.replaced);
                    AddOrSubOneFurn(replaceId, true);
                    AddOrSubOneFurn(en.id, false);
                }
            }
            // The first put-on reply completes a load that EventQueryRsp started with a
            // default-layout request.
            if (_dataIsOK == false)
            {
                _dataIsOK = true;
                facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryDataOK.ToString(), null));
            }
            // Sent after every put-on reply, including the first one.
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_RefreshCtrListAfterChange.ToString(), null));
            return true;
        }
        
        //处理拿起家具返回
        bool EventTakeOffRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            FURNITURE_TAKE_OFF_RSP rsp = (FURNITURE_TAKE_OFF_RSP)args[0];
            if (rsp == null)
                return true;
            // Uniq id 0 names no layout, so nothing is changed and nothing is dispatched.
            if (rsp.uniq_id == 0)
                return true;

            //删除布置
            RemoveOneFurnLayout(rsp.uniq_id);

            //家具添加
            AddOrSubOneFurn(UniqID2ID(rsp.uniq_id), true);

            facade.DispatchEvent(new GameEvent(Event_Enum.Room_RefreshCtrListAfterChange.ToString(), null));
            return true;
        }

        //删除一个家具布局
        void RemoveOneFurnLayout(UInt64 uniq_id)
        {
            // 0 is treated as no layout. An id that matches no layout is ignored as well.
            if (uniq_id == 0)
                return;
            FurnitureLayout f = _layoutList.Find(delegate (FurnitureLayout x)
            {
                return x.uniq_id == uniq_id;
            });
            if (f != null)
            {
                _layoutList.Remove(f);
            }
        }

        //增加一个家具
        void AddOrSubOneFurn(UInt32 id, bool add)
        {
            if (id == 0)
                return;

            // Looks the entry up without creating it. Subtracting from a type not in the list does
            // nothing, while adding creates an entry with amt 1.
            Furniture f = GetFurnByID(id, false);
            if (f != null)
            {
                if (add)
                {
                    f.amt++;
                }
                else
                {
                    f.amt--;
                }
            }
            else
            {
                if (add)
                {
                    //家具添加
                    _furnList.Add(new Furniture
                    {
                        id = id,
                        amt = 1
                    });
                }
            }
        }
        #endregion

        #region 家具数量，布置数量
        //通过id获得家具
        public Furniture GetFurnByID(UInt32 id, bool doInit)
        {
            Furniture _f = _furnList.Find(delegate (Furniture x)
            {
                return x.id == id;
            });
            // With doInit set, the caller gets a zero-count placeholder that is not stored in
            // _furnList, so changing it does not affect the proxy.
            if (_f == null && doInit)
            {
                _f = new Furniture
                {
                    id = id,
                    amt = 0
                };
            }
            return _f;
        }

        //获得布置的数量
        public int GetFurnSetCnt(UInt32 id)
        {
            // Counts placed items by the furniture id held in the upper half of each uniq id. For
            // example, uniq ids 7<<32+1 and 7<<32+2 give a count of 2 for id 7.
            List<FurnitureLayout> l = _layoutList.FindAll(delegate (FurnitureLayout x)
            {
                return UniqID2ID(x.uniq_id) == id;
            });
            if (l == null)
                return 0;
            return l.Count;
        }
        #endregion

        #region 家具ID的实用方法
        //获取uniq_id的高位值,表示家具ID
        public static uint UniqID2ID(UInt64 uniq_id)
        {
            uint _h;
            // Shifting right drops the lower 32 bits, so the counter part is discarded.
            _h = (uint)(uniq_id >> 32);
            return _h;
        }

        //获取家具ID，并增加相应位数
        public static UInt64 ID2UniqID(uint id)
        {
            // The lower 32 bits stay zero, unlike the overload below, which adds a counter.
            UInt64 _h = (UInt64)id;
            _h <<= 32;
            return _h;
        }

        public static UInt64 ID2UniqID(uint furn_id, UInt64 uniq_id_base)
        {
            UInt64 _h = (UInt64)furn_id;
            _h <<= 32;
            // uniq_id_base fills the lower half, so (3, 5) gives 3*2^32+5 = 12884901893. A base of
            // 2^32 or more would carry into the id bits.
            _h += uniq_id_base;
            return _h;
        }
        #endregion

        #region 楼层布置
        public List<FurnitureLayout> GetFurnLayoutByFloor(int floor)
        {
            // Returns a new list, so changing the list leaves _layoutList as it is, though the
            // layout objects themselves are shared.
            List<FurnitureLayout> ll = _layoutList.FindAll(delegate (FurnitureLayout x)
            {
                return x.place.floor == floor;
            });
            if (ll == null)
            {
                ll = new List<FurnitureLayout>();
            }
            return ll;
        }

        /// <summary>
        /// 获得布局
        /// </summary>
        public FurnitureLayout GetFurnLayoutBySetType(RoomMap.SetArenaType type, int floor)
        {
            // Returns the first layout on that floor whose place.type equals the hash code of the
            // arena type. When none matches, it returns a placeholder with uniq_id 0 and an empty
            // Place, which is not stored.
            FurnitureLayout f = _layoutList.Find(delegate (FurnitureLayout x)
            {
                return x.place.floor == floor && x.place.type == type.GetHashCode();
            });
            if (f == null)
            {
                f = new FurnitureLayout
                {
                    place = new Place(),
                    uniq_id = 0
                };
            }
            return f;
        }
        #endregion

        #region 布置/移除家具
        //放下家具
        public void PutOnFurn(Place place, UInt32 furn_id, UInt64 replaceId = 0)
        {
            // Only sends the request; the local lists change when EventPutOnRsp handles the reply.
            // A replaceId of 0 leaves replaced unset, so nothing is swapped out.
            FURNITURE_PUT_ON_REQ.ENTRY e = new FURNITURE_PUT_ON_REQ.ENTRY();
            e.id = furn_id;
            e.place = place;
            if (replaceId != 0)
            {
                e.replaced = replaceId;
            }
            C2S_FURNITURE_PUT_ON_REQ reqData = new C2S_FURNITURE_PUT_ON_REQ();
            var reqData1 = new C2S_FURNITURE_PUT_ON_REQ.FurniturePutOnReqData();
            reqData1.list = new List<FURNITURE_PUT_ON_REQ.ENTRY>();
            reqData1.list.Add(e);
            reqData.execute(reqData1);
        }
        public void TakeOffFurn(UInt64 uniq_id)
        {
            //本地数据集不存在
            if (_layoutList.Exists(delegate (FurnitureLayout x)
            {
                return x.uniq_id == uniq_id;
            }) == false)
            {
                return;
            }

            C2S_FURNITURE_TAKE_OFF_REQ reqData = new C2S_FURNITURE_TAKE_OFF_REQ();
            C2S_FURNITURE_TAKE_OFF_REQ.FunitureTakeOffReqData reqInfo = new C2S_FURNITURE_TAKE_OFF_REQ.FunitureTakeOffReqData();
            reqInfo.uniq_id = uniq_id;
            reqData.execute(reqInfo);
        }
        #endregion

        #region 房间楼层

        public static float GetHouseYOffset
        {
            get
            {
                // Floor 2 gives 2 * 4.6 = 9.2.
                return curFloor * HouseHeight;
            }
        }

        /// <summary>
        /// Assigned from outside through SetRoomGrid. GetRoomGrid logs when it is unset but still
        /// returns null.
        /// </summary>
        RoomGrid _roomGrid;
        public void SetRoomGrid(RoomGrid roomGrid)
        {
            _roomGrid = roomGrid;
        }

        public RoomGrid GetRoomGrid
        {
            get
            {
                if (_roomGrid == null)
                {
                    DebugTool.LogOrange("RoomGrid is null");
                }
                return _roomGrid;
            }
        }

        #endregion


        #region 房间实例

        #region 数据初始化
        void InitData()
        {

            // The first comma-separated value of each parameter becomes that default id.
            ParamVO p = DataBase.GetData<ParamVO>("600002");//地面
            DefaultDecorationFloor = UIHelper.StringToTArray<uint>(p.functionValue, ',')[0];
            p = DataBase.GetData<ParamVO>("600003");//墙面
            DefaultDecorationWall = UIHelper.StringToTArray<uint>(p.functionValue, ',')[0];
            p = DataBase.GetData<ParamVO>("600004");//地毯
            DefaultDecorationCarpet = UIHelper.StringToTArray<uint>(p.functionValue, ',')[0];

            // Static state is reset here, so each new proxy starts on house node 0 and floor 0,
            // outside edit mode.
            curHouseNodeIdx = 0;
            curFloor = 0;
            UpDowning = false;
            EditorMode = false;

            m_SelectId = 0;
            m_SelectOK = true;
            m_SelectNew = false;
            m_SelectFacilities = false;
            // Each grid gets its arena type, a world origin and an integer extent. GetMap hands
            // out these same instances.
            m_LeftSideWall.Init(RoomMap.SetArenaType.Left, new Vector3(-8, 0, -4), new RoomMap.IVector3(0, 6, 8));
            m_Wall.Init(RoomMap.SetArenaType.Wall, new Vector3(-8, 0, 0), new RoomMap.IVector3(32, 6, 0));
            m_RightSideWall.Init(RoomMap.SetArenaType.Right, new Vector3(8, 0, -4), new RoomMap.IVector3(0, 6, 8));
            m_FloorWall.Init(RoomMap.SetArenaType.Floor, new Vector3(-8, 0, -4), new RoomMap.IVector3(32, 0, 8));
        }
        #endregion

        #region 软件逻辑
        //是否点击UI
        public static bool ClickUI()
        {
            // True when the pointer ray is over any of the four named canvases. Callers can use
            // this to skip room input for clicks on the UI.
            if (UIHelper.RayOverUI(new string[] {
                    Enum_Canvas.Canvas.ToString(),
                    Enum_Canvas.RootCanvas.ToString(),
                    Enum_Canvas.CanvasFront.ToString(),
                    Enum_Canvas.MessageBoxCanvas_2d.ToString() }))
            {
                return true;
            }
            return false;
        }

        public static RoomMap GetMap(RoomMap.SetArenaType type)
        {
            // Any other arena type gives null, so callers must check the result.
            switch (type)
            {
                case RoomMap.SetArenaType.Left: return m_LeftSideWall;
                case RoomMap.SetArenaType.Wall: return m_Wall;
                case RoomMap.SetArenaType.Right: return m_RightSideWall;
                case RoomMap.SetArenaType.Floor: return m_FloorWall;
            }
            return null;
        }

        public static void ResetMapStartPosY()
        {
            // Applies the same reset to all four grids. ResetMapFlag below does the same for their
            // flags.
            m_LeftSideWall.ResetMapStartPosY();
            m_Wall.ResetMapStartPosY();
            m_RightSideWall.ResetMapStartPosY();
            m_FloorWall.ResetMapStartPosY();
        }

        public static void ResetMapFlag()
        {
            m_LeftSideWall.ResetMapFlag();
            m_Wall.ResetMapFlag();
            m_RightSideWall.ResetMapFlag();
            m_FloorWall.ResetMapFlag();
        }

        #endregion

        #endregion
    }
}
