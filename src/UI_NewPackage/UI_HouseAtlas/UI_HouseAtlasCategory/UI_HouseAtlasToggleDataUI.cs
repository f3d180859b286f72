/*
 * Holds one category tab's label, atlas and tab ids, list position and red-point state.
 */
using System;
using melbeVo;
using proto;

public class HouseAtlasToggleDataUI : IData {
    public ATLAS_STATE redPoint;

    public int _index;
    /// <summary>
    /// toggle显示的内容
    /// </summary>
    public String name;

    public int atlasType;
    public int selfType;
    public HouseAtlasToggleDataUI() {

    }
}
