namespace melbeVo
{
    /// <summary>
    /// 宠物在战斗中的表演动作 (DogBattleData.actID / StagePlotVO.petAction): 威逼, 失败, 胜利
    /// </summary>
    public enum Enum_PveActionType
    {
        PROVOKE = 4,
        FAIL = 5,
        WIN = 6,
    }
}
