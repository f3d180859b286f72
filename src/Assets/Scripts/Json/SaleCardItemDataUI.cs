/*
 * Per-tile data for the atlas grid, filled by UI_HouseAtlasProxy.InitAtlasData.
 */
using proto;

public class HouseAtlasItemDataUI : IData
{
    public ATLAS_STATE redPoint;
    public int curNum;
    public int totalNum;
    public bool isOpen;
    public bool isLinkTo;
    public int score;
    public HouseAtlasVO vo;
}
