/*
 * Holds the crafting screen's data. It asks the server for the player's crafting state for a
 * crafting type. When the query-response event arrives, it stores the reply in queryData and tells
 * views through a data-ready event. Views then read from it: GetTabsByCombineType builds the tabs,
 * GetFurnsByFlag turns recipe-table rows of one tab into CombineData entries checked against
 * queryData, and GetItemAmt counts owned ingredients. CombineOneItem patches queryData after one
 * item is made, so the lists change without a new query. Static helpers translate between the
 * local crafting type, the protocol type, facility types and tab flags.
 */
using UnityEngine;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_CombineProxy : ProxyBasic
    {
        /// <summary>
        /// Local crafting categories; CombineTypeC2S maps Food, Water and MoodClean onto the same
        /// protocol type, so those three differ only by their tabs.
        /// </summary>
        public enum CombineType
        {
            None = 0,
            Cloth,
            Furniture,
            Food,
            Water,
            MoodClean,
        }
		
		/// <summary>
		/// One tab of the crafting screen; flag is matched against SynthesisVO.tabId in
		/// GetFurnsByFlag and mapped back to a category by TabID2CombineType.
		/// </summary>
		public class TabData
        {
            public int flag;
            public string name;
        }
		
         /// <summary>
         /// One craftable row built by JudgeItem. For DRESS recipes amt is the owned count, for an
         /// available equip atlas it is 1, and for furniture it is the number already made. atlas
         /// is the matching atlas entry or null.
         /// </summary>
         public class CombineData
        {
            public  SynthesisVO synVO;
            public  int amt ;
            public  uint id;
            public   Atlas atlas;
        }

        public uint selectItemId = 0;
        public bool queryDataIsOK = false;
        /// <summary>
        /// Stays null until the first query response or crop update arrives; GetItemAmt and
        /// JudgeItem then return 0 or null.
        /// </summary>
        public COMBINE_QUERY_RSP queryData;
        RoomProxy _roomProxy;
        /// <summary>
        /// Looks up the room proxy from the facade on first use and caches it; GetTabsByCombineType
        /// uses it to see which pets the player has.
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

        public UI_CombineProxy(string NAME)
            : base(NAME)
        {
        }

        /// <summary>
        /// Resets the ready flag and subscribes to the two events that fill queryData; OnDispose
        /// removes the same two handlers.
        /// </summary>
        public override void OnCreate()
        {
            queryDataIsOK = false;

            facade.AddEvent(Event_Enum.UICombine_QueryRsp.ToString(), EventQueryRsp);
            facade.AddEvent(Event_Enum.UICombine_NewCropData.ToString(), EventNewCropData);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UICombine_QueryRsp.ToString(), EventQueryRsp);
            facade.RemoveEvent(Event_Enum.UICombine_NewCropData.ToString(), EventNewCropData);
        }

        /// <summary>
        /// Only sends the request; the reply comes back later through the UICombine_QueryRsp event
        /// handled by EventQueryRsp.
        /// </summary>
        public void QueryData(CombineType type)
        {
            new C2S_COMBINE_QUERY_REQ().execute(new C2S_COMBINE_QUERY_REQ.CombineQueryReqData()
            {
                type = CombineTypeC2S(type)
            });
        }

        /// <summary>
        /// Ignores calls that do not carry exactly one argument. Otherwise it replaces queryData
        /// with the reply, marks it ready and broadcasts UICombine_QueryDataOK so views can
        /// rebuild.
        /// </summary>
        private bool EventQueryRsp(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            queryData = (COMBINE_QUERY_RSP)args[0];

            queryDataIsOK = true;
            facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_QueryDataOK.ToString(), null));

            return true;
        }

        /// <summary>
        /// Replaces only the crop list, creating an empty reply first if none was received yet. It
        /// leaves queryDataIsOK as it was and raises UICombine_RefreshCropData rather than the
        /// data-ready event.
        /// </summary>
        private bool EventNewCropData(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            var farmItemList = (List<Item>)args[0];
            if (queryData == null)
            {
                queryData = new COMBINE_QUERY_RSP();
            }

            // Clear followed by AddRange keeps the same List object, so anything already holding
            // crop_list sees the new contents.
            queryData.crop_list.Clear();
            queryData.crop_list.AddRange(farmItemList);
            facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_RefreshCropData.ToString(), null));

            return true;
        }

        /// <summary>
        /// 计算各个资源的数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetItemAmt(uint id)
        {
            // Searches crops first, then furniture atlases, then equip atlases, and stops at the
            // first list that holds the id; an id found in none of them, or a null queryData,
            // yields 0.
            int amt = 0;
            bool succ = false;

            if (queryData == null)
            {
                return amt;
            }

            if (queryData.crop_list != null)
            {
                var tar = queryData.crop_list.Find(x => x.id == id);
                if (tar != null)
                {
                    amt = tar.amount;
                    succ = true;
                }
            }

            // succ stays true even when the matching crop has amount 0, so a zero-count crop still
            // stops the atlas lookups.
            if (!succ && amt == 0 && queryData.furniture_atlas_list != null)
            {
                Atlas tarAtlas = queryData.furniture_atlas_list.Find(x => x.id == id);
                if (tarAtlas != null)
                {
                    amt = tarAtlas.amt;
                    succ = true;
                }
            }
            if (!succ && amt == 0 && queryData.equip_atlas_list != null)
            {
                Atlas tarEquip = queryData.equip_atlas_list.Find(x => x.id == id);
                if (tarEquip != null)
                {
                    amt = tarEquip.amt;
                    succ = true;
                }
            }

            return amt;
        }

        /// <summary>
        /// 配方表、制作界面的数据转换
        /// flag对应的是tabId
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public List<CombineData> GetFurnsByFlag(int flag, COMBINE_TYPE ctype)
        {
            // Walks the whole SynthesisVO table and keeps the rows whose tabId equals flag;
            // JudgeItem then drops the recipes that cannot be shown for ctype. The order follows
            // the dictionary's enumeration.
            List<UI_CombineProxy.CombineData> ret = new List<UI_CombineProxy.CombineData>();
            var dic = DataBase.GetDataDictionary<SynthesisVO>();
            foreach (var item in dic)
            {
                if (item.Value.tabId != flag)
                {
                    continue;
                }

                var tar = JudgeItem(item.Value, ctype);
                if (tar != null)
                {
                    ret.Add(tar);
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies one finished craft to queryData. DRESS raises the owned count in feed_item_list,
        /// or adds a new entry with amount 1. EQUIP decrements and then removes the atlas entry
        /// whose id is id + 1000000, so JudgeItem no longer offers that recipe. FURNITURE updates
        /// the two furniture lists below.
        /// </summary>
        public void CombineOneItem(uint id, COMBINE_TYPE ctype)
        {
            switch (ctype)
            {
                case COMBINE_TYPE.COMBINE_DRESS:
                    if (queryData.feed_item_list != null)
                    {
                        Item tarv = queryData.feed_item_list.Find(x => x.id == id);
                        if (tarv != null)
                        {
                            tarv.amount += 1;
                        }
                        else
                        {
                            queryData.feed_item_list.Add(new Item() { id = id, amount = 1 });
                        }
                    }
                    break;
                case COMBINE_TYPE.COMBINE_EQUIP:
                    if (queryData.equip_atlas_list != null && queryData.equip_atlas_list.Exists(x => x.id == 1000000 + id))
                    {
                        Atlas tarc = queryData.equip_atlas_list.Find(x => x.id == 1000000 + id);
                        tarc.amt -= 1;
                        queryData.equip_atlas_list.Remove(tarc);
                    }
                    break;
                case COMBINE_TYPE.COMBINE_FURNITURE:
                    if (queryData.furniture_atlas_list != null && queryData.furniture_atlas_list.Exists(x => x.id == 1000000 + id))
                    {
                        // furniture_atlas_list and furniture_amt_list are read as parallel lists:
                        // the atlas at an index pairs with the made count at the same index.
                        int index = queryData.furniture_atlas_list.FindIndex(x => x.id == 1000000 + id);
                        if (index >= 0 && index < queryData.furniture_amt_list.Count && index < queryData.furniture_amt_list.Count)
                        {
                            // Counts one more made and one fewer atlas use. When the made count
                            // reaches setCntLimit, or the furniture row is missing, both entries
                            // are removed together so the lists stay aligned. Example: with limit
                            // 2, a count of 1 becomes 2 and the pair is dropped.
                            queryData.furniture_amt_list[index] += 1;
                            queryData.furniture_atlas_list[index].amt -= 1;

                            FurnitureVO tData = DataBase.GetData<FurnitureVO>(id.ToString());
                            if (tData == null || queryData.furniture_amt_list[index] >= tData.setCntLimit)
                            {
                                queryData.furniture_amt_list.RemoveAt(index);
                                queryData.furniture_atlas_list.RemoveAt(index);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 判断是否能制作这个家具
        /// </summary>
        private CombineData JudgeItem(SynthesisVO vo, COMBINE_TYPE ctype)
        {
            CombineData ret = new CombineData();
            // The recipe id field may hold several comma-separated values; only the first is used
            // as the item id.
            ret.id = UIHelper.StringToTArray<uint>(vo.id, ',')[0];
            ret.synVO = vo;
            ret.amt = 0;
            ret.atlas = null;

            if (queryData == null)
            {
                return null;
            }

            // DRESS recipes are always returned once queryData exists; amt is how many of the item
            // the player owns, or 0 if none.
            if (ctype == COMBINE_TYPE.COMBINE_DRESS)
            {
                if (queryData.feed_item_list != null)
                {
                    Item tar = queryData.feed_item_list.Find(x => x.id == ret.id);
                    if (tar != null)
                    {
                        ret.amt = tar.amount;
                    }
                }

                return ret;
            }

            switch (ctype)
            {
                case COMBINE_TYPE.COMBINE_EQUIP:
                    // An equip recipe is offered only while an atlas with id + 1000000 exists and
                    // its amt is above 0; amt is then fixed to 1.
                    if (queryData.equip_atlas_list != null && queryData.equip_atlas_list.Exists(x => x.id == 1000000 + ret.id && x.amt > 0))
                    {
                        Atlas tarc = queryData.equip_atlas_list.Find(x => x.id == 1000000 + ret.id);
                        ret.amt = 1;
                        ret.atlas = tarc;

                        return ret;
                    }
                    break;
                case COMBINE_TYPE.COMBINE_FURNITURE:
                    // Furniture is offered only while a usable atlas exists and the made count is
                    // below the furniture's setCntLimit. Example: with setCntLimit 3, a
                    // furniture_amt_list value of 3 returns null, while 2 returns the row with amt
                    // 2.
                    if (queryData.furniture_atlas_list != null && queryData.furniture_atlas_list.Exists(x => x.id == 1000000 + ret.id && x.amt > 0))
                    {
                        int index = queryData.furniture_atlas_list.FindIndex(x => x.id == 1000000 + ret.id);
                        if (index >= 0 && index < queryData.furniture_amt_list.Count)
                        {
                            ret.amt = queryData.furniture_amt_list[index];
                        }
                        FurnitureVO tData = DataBase.GetData<FurnitureVO>(ret.id.ToString());

                        if (tData == null || ret.amt >= tData.setCntLimit)
                        {
                            return null;
                        }

                        if (index >= 0 && index < queryData.furniture_amt_list.Count)
                        {
                            ret.atlas = queryData.furniture_atlas_list[index];
                        }

                        return ret;
                    }
                    break;
            }

            // Any other ctype, or an atlas that is missing or used up, hides the recipe.
            return null;
        }

        /// <summary>
        /// Maps the local category to the protocol value sent in the query; None and any other
        /// unlisted value become COMBINE_None.
        /// </summary>
        public static COMBINE_TYPE CombineTypeC2S(CombineType type)
        {
            switch (type)
            {
                case CombineType.Furniture:
                    return COMBINE_TYPE.COMBINE_FURNITURE;
                case CombineType.Cloth:
                    return COMBINE_TYPE.COMBINE_EQUIP;
                case CombineType.Food:
                    return COMBINE_TYPE.COMBINE_DRESS;
                case CombineType.Water:
                    return COMBINE_TYPE.COMBINE_DRESS;
                case CombineType.MoodClean:
                    return COMBINE_TYPE.COMBINE_DRESS;
                default:
                    return COMBINE_TYPE.COMBINE_None;
            }
        }

        /// <summary>
        /// Links each crafting category to the room facility that opens it;
        /// FacilityType2CombineType maps the same five pairs back the other way.
        /// </summary>
        public static UI_RoomCtrProxy.FacilityType CombineType2FacilityType(CombineType type)
        {
            switch (type)
            {
                case CombineType.Furniture:
                    return UI_RoomCtrProxy.FacilityType.WorkBench;
                case CombineType.Water:
                    return UI_RoomCtrProxy.FacilityType.DrinkMachine;
                case CombineType.Food:
                    return UI_RoomCtrProxy.FacilityType.CookingBench;
                case CombineType.MoodClean:
                    return UI_RoomCtrProxy.FacilityType.HandMadeTable;
                case CombineType.Cloth:
                    return UI_RoomCtrProxy.FacilityType.SewingMachine;
                default:
                    return UI_RoomCtrProxy.FacilityType.None;
            }
        }

        /// <summary>
        /// 制作类型转设施类型，
        /// 供左上角点击返回按钮调用
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CombineType FacilityType2CombineType(UI_RoomCtrProxy.FacilityType type)
        {
            switch (type)
            {
                case UI_RoomCtrProxy.FacilityType.WorkBench:
                    return CombineType.Furniture;
                case UI_RoomCtrProxy.FacilityType.DrinkMachine:
                    return CombineType.Water;
                case UI_RoomCtrProxy.FacilityType.CookingBench:
                    return CombineType.Food;
                case UI_RoomCtrProxy.FacilityType.HandMadeTable:
                    return CombineType.MoodClean;
                case UI_RoomCtrProxy.FacilityType.SewingMachine:
                    return CombineType.Cloth;
                default:
                    return CombineType.None;
            }
        }

        /// <summary>
        /// 向上取整的除法，除数为0时返回0
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private static int CeilDiv(int a, int b)
        {
            if (b == 0)
            {
                return 0;
            }

            // Rounds up for positive operands. Example: a = 25, b = 10 gives 34 / 10 = 3.
            return (a + b - 1) / b;
        }

        /// <summary>
        /// 计算一个农场物品的价格
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int CalOneFarmItemMoney(uint id)
        {
            //如果编号是918，919，920，921，计算的时候都以时间作为参考值，在weedFlower里面判断
            int ret = 1;
            // These four ids skip the farm table and take their price from the first value of
            // ParamVO row 500010, or 1 if that row or value is missing.
            if (id == 918 || id == 919|| id == 920|| id == 921)
            {
                if (DataBase.HasData<ParamVO>("500010"))
                {
                    ParamVO tvo = DataBase.GetData<ParamVO>("500010");
                    if (!string.IsNullOrEmpty(tvo.vInt))
                    {
                        ret = UIHelper.StringToTArray<int>(tvo.vInt, ',')[0];
                    }
                }
                return ret;

            }

            // Items without a FarmItemVO row cost 1.
            if (!DataBase.HasData<FarmItemVO>(id.ToString()))
            {
                return ret;
            }

            FarmItemVO farmItemVO = DataBase.GetData<FarmItemVO>(id.ToString());
            List<Res> outputRes = UIHelper.String2ResList(farmItemVO.outPut);
            if (outputRes != null && outputRes.Count > 0 && outputRes[0].amount > 0)
            {
                // The price is the growth time in tens (rounded up), times speedDiamond, divided
                // by the output amount and rounded up. Example: time 25 gives 3, times
                // speedDiamond 4 gives 12, and with output amount 5 CeilDiv(12, 5) gives 3.
                // Without a positive output amount the price stays 1.
                int time = CeilDiv(farmItemVO.time, 10);
                ret = CeilDiv(time * farmItemVO.speedDiamond, outputRes[0].amount);
            }

            return ret;
        }

        /// <summary>
        /// 根据制作类型获取可用制作的tab数据
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<TabData> GetTabsByCombineType(CombineType type)
        {
            List<TabData> ret = new List<TabData>();
            switch (type)
            {
                case CombineType.Cloth:
                    // Cloth tabs: one for each PetVO row with a non-zero type whose first id
                    // appears in the room's pet list. The pet id is used as the tab flag.
                    uint petId = 0;
                    Dictionary<string, PetVO> pets = DataBase.GetDataDictionary<PetVO>();
                    foreach (var item in pets)
                    {
                        if (item.Value.type == 0)
                        {
                            continue;
                        }

                        petId = UIHelper.StringToTArray<uint>(item.Value.id, ',')[0];
                        if (TRoomProxy.petList.Exists(x => x.id == petId) == false)
                        {
                            continue;
                        }

                        ret.Add(new TabData()
                        {
                            flag = (int)petId,
                            name = ConvertDataMgr.GetTextByID(item.Value.name9)
                        });
                    }

                    // Swaps the current pet's tab into first place, and the old first tab takes
                    // its slot. Example: [A, B, C] with current pet C becomes [C, B, A].
                    int index = ret.FindIndex((x) => x.flag == (int)GameProxy.m_PlayerInfo.GetCurPet().id);
                    if (index != -1)
                    {
                        var tab = ret[index];
                        ret[index] = ret[0];
                        ret[0] = tab;
                    }
                    break;
                case CombineType.Food:
                    // The flags 10001 to 10004 must equal the tabId values used in the recipe
                    // table and the checks in TabID2CombineType.
                    ret.Add(new TabData() { flag = 10001, name = "食物"});
                    break;
                case CombineType.Water:
                    ret.Add(new TabData() { flag = 10002, name = "饮料"});
                    break;
                case CombineType.MoodClean:
                    ret.Add(new TabData() { flag = 10003, name = "玩具"});
                    ret.Add(new TabData() { flag = 10004, name = "清洁"});
                    break;
                case CombineType.Furniture:
                    // Furniture tab flags come from each FurnType's GetHashCode, and
                    // TabID2CombineType compares against the same calls.
                    ret.Add(new TabData() { flag = UI_RoomCtrProxy.FurnType.BigFurn.GetHashCode(), name = "大家具"});
                    ret.Add(new TabData() { flag = UI_RoomCtrProxy.FurnType.SmallFurn.GetHashCode(), name = "小家具"});
                    ret.Add(new TabData() { flag = UI_RoomCtrProxy.FurnType.WallHanging.GetHashCode(), name = "壁挂"});
                    ret.Add(new TabData() { flag = UI_RoomCtrProxy.FurnType.Facilities.GetHashCode(), name = "设施"});
                    ret.Add(new TabData() { flag = UI_RoomCtrProxy.FurnType.Decoration.GetHashCode(), name = "装潢"});
                    break;
            }
            return ret;
        }

        public CombineType TabID2CombineType(int tabID)
        {
            // Reverses the tab flags built above. Any flag that matches neither the fixed numbers
            // nor the furniture values is treated as a pet id, and so as Cloth, including 0.
            CombineType ret = CombineType.None;
            if (tabID == 10003 || tabID == 10004) ret = CombineType.MoodClean;
            else if (tabID == 10001) ret = CombineType.Food;
            else if (tabID == 10002) ret = CombineType.Water;
            else if (tabID == UI_RoomCtrProxy.FurnType.BigFurn.GetHashCode() ||
                    tabID == UI_RoomCtrProxy.FurnType.SmallFurn.GetHashCode() ||
                    tabID == UI_RoomCtrProxy.FurnType.WallHanging.GetHashCode() ||
                    tabID == UI_RoomCtrProxy.FurnType.Facilities.GetHashCode() ||
                    tabID == UI_RoomCtrProxy.FurnType.Decoration.GetHashCode())
            {
                ret = CombineType.Furniture;
            }
            else
            {
                ret = CombineType.Cloth;
            }

            return ret;
        }
    }
}
