/*
 * Plain data holders for the action card screen: one card, per-star counts, and a pet that groups
 * its cards with their star statistics and total level.
 */
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 一个动作 (卡牌) 的数据: 配置, 是否已获得, 等级, 碎片数
    /// </summary>
    public class ActionItemData
    {
        public PetMotionVO petMotion;
        public bool isGet;
        /// <summary>
        /// Starts at level 1 until something sets it.
        /// </summary>
        public int curLevel = 1;
        public int chipCount;
        public int starNum;
        public Enum_Graphical graphicalType;
        //碎片与金币足够升级
        public bool isCanUpdate;
        //新获得, 还没查看过
        public bool isNew;
    }

    /// <summary>
    /// 一个星级的动作统计: 已获得数/总数
    /// </summary>
    public class ActionStarData
    {
        public int starNum;
        public int gotCardNum;
        public int totalCardNum;

        public ActionStarData(int star_num)
        {
            starNum = star_num;
        }
    }

    /// <summary>
    /// 一只宠物的动作数据: 它的全部动作, 各星级统计, 总等级
    /// </summary>
    public class ActionTypeData
    {
        public UI_PetInfoProxy.PetState state;
        public List<ActionItemData> childrenActions;
        /// <summary>
        /// Starts empty, so code that reads it before InitNum sees no star rows instead of null.
        /// </summary>
        public List<ActionStarData> actionStarList = new List<ActionStarData>();
        public int getNum;
        public int totalLV;
        public uint petID;
        public Pet pet;
        public string petName;

        /// <summary>
        /// Only state, cards and obtained count are set here; star rows and total level come later
        /// through InitNum, and petID, pet and petName are assigned directly.
        /// </summary>
        public ActionTypeData(UI_PetInfoProxy.PetState pet_state, List<ActionItemData> children_actions, int get_num)
        {
            state = pet_state;
            childrenActions = children_actions;
            getNum = get_num;
        }

        /// <summary>
        /// 已拥有这只宠物
        /// </summary>
        public bool isGet
        {
            get { return state == UI_PetInfoProxy.PetState.Have; }
        }

        /// <summary>
        /// 有宠物数据 (可创建模型)
        /// </summary>
        public bool isHasRes
        {
            get { return pet != null; }
        }

        public void InitNum(List<ActionStarData> star_list, int total_lv)
        {
            // Stores the caller's list object itself, replacing the initial empty list.
            actionStarList = star_list;
            totalLV = total_lv;
        }
    }
}
