/*
 * Holds one entry of the atlas category grid. UpdateArgs turns its star, level and amount fields,
 * plus the player's level and gold, into the flags that the grid cell reads. The category view
 * fills the page fields when it splits the entries into pages of nine.
 */
using melbeVo;

/// <summary>
/// 图鉴二级界面的数据结构
/// </summary>
public class HouseAtlasCateItemDataUI : IData
{
    //根据数据制作的额外参数
    public int selfPage;
    public int totalPage;
    /// <summary>
    /// Zero-based slot within its page; selfPageTotalCount is how many entries that page holds, and
    /// the detail view's previous/next stepping compares the two.
    /// </summary>
    public int index;
    public int selfPageTotalCount;

    public int atlasType;
    public int cateType;
    public uint realID;
    public uint resID;
    public int amount;
    public int starNum;
    public int lev;
    public int limitLV;
    public string name;
    public int curAmount;
    public int limitAmount;
    public bool isGet;
    public bool isNeedLimit;
    public bool isCanLevel;
    public bool isCanMake;
    //达到该级别最高星级的
    public bool isUpToEnd;
    //未获取过，且下一级有可用的新晋道具
    public bool isNEW;

    public void UpdateArgs()
    {
        // True while the player's level is below limitLV, e.g. player level 8 with limitLV 10
        // gives true.
        isNeedLimit = GameProxy.m_PlayerInfo.playervo.lev >= limitLV ? false : true;
        isUpToEnd = false;
        if (isGet)
        {

            // An owned entry reads the requirement for its next level; a zero PointUp requirement
            // means no further level exists, so it counts as maxed.
            int needMaker = ConvertDataMgr.GetLevelNum(starNum, lev + 1,
            atlasType, Enum_LevelDataType.PointUp);


            if (needMaker == 0)
            {
                isUpToEnd = true;
            }
            else
            {

                int needGold = ConvertDataMgr.GetLevelNum(starNum, lev + 1,
                    atlasType, Enum_LevelDataType.UpPay);
                // Upgrading needs both enough material amount and enough player gold for the next
                // level.
                if (amount >= needMaker && GameProxy.m_PlayerInfo.playervo.gold >= needGold)
                {
                    isCanLevel = true;
                }
                else
                {
                    isCanLevel = false;
                }

            }
			

        }
        else
        {
            // An unowned entry is checked against the level-1 requirement, and only the material
            // amount decides isCanMake.
            int needMaker = ConvertDataMgr.GetLevelNum(starNum, 1,
                atlasType, Enum_LevelDataType.PointUp);
            int needGold = ConvertDataMgr.GetLevelNum(starNum, 1,
                atlasType, Enum_LevelDataType.UpPay);
            if (amount >= needMaker)
            {
                isCanMake = true;
            }
            else
            {
                isCanMake = false;
            }

            

        }
    }
}
