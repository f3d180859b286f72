/*
 * Carries one atlas type's category screen input: the category toggle entries and the item entries
 * for the grid.
 */
using System.Collections.Generic;
using melbeVo;

/// <summary>
/// 图鉴二级界面的数据结构
/// </summary>

public class HouseAtlasCateDataUI : IData
{
    public int atlasType;
    public int selfType;
    public List<HouseAtlasToggleDataUI> toggleItemList = new List<HouseAtlasToggleDataUI>();
    public List<HouseAtlasCateItemDataUI> cateItemList = new List<HouseAtlasCateItemDataUI>();
}
