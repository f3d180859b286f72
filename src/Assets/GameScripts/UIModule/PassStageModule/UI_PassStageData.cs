using melbeVo;
/// <summary>
/// UI_PassStageCommand casts the first event argument to this type, so any other type there throws.
/// </summary>
public class PassStagePanelDataUI:IData
{
    /// <summary>
    /// 从1开始
    /// </summary>
    public int id;//注意ID是编号根据编号生成关卡
    public bool isCanGet;//是否可领取
    public bool isOpen;//是否解锁
    public bool isGot ;//是否已经领取过
    public StageItemData stageData;
}
