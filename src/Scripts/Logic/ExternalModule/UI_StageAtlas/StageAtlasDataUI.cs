/*
 * One chapter's puzzle state, built by the proxy for list and detail views.
 */
using melbeVo;

public class StageAtlasDataUI : IData
{
    public StageMapVO atlasVO;
    public bool isCanGet;
    public bool isGot;
    public int chipCount;
}
