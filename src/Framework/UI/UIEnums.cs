/// <summary>
/// 按钮音效在哪个时刻播放: Down 按下, Up/up 抬起, 其它为点击
/// </summary>
public enum Enum_Key
{
    None,
    Null,
    Down,
    Up,
    up,
    f,
    Back,
    Key_Back,
    Buy,
    ENTER,
    OPERATE,
    QR_2,
    S_BUTTON,
    mouseBGMEffect,
}

namespace melbeVo
{
    /// <summary>
    /// 界面预制体名
    /// </summary>
    public enum Enum_UI
    {
        UI_Trainer,
    }

    /// <summary>
    /// 场景对象的标签
    /// </summary>
    public enum Enum_Tag
    {
        Space,
    }

    /// <summary>
    /// 资源表 ResVO.enumType 的取值
    /// </summary>
    public enum Enum_ResType
    {
        Coin = 1,
        Diamond = 2,
        Exp = 5,
        GoldenCup = 6,
        Medal = 7,
        PICS = 13,
        ShowItemPack = 200000,
        RandomPack = 500000,
    }

    /// <summary>
    /// 图片数字的字体 (NumImageCtr 的序号)
    /// </summary>
    public enum Enum_NumType
    {
        Score = 0,
        TagNum = 1,
        EquipNum = 2,
    }

    /// <summary>
    /// 没有要返回的界面 (与 Enum_BackToState.None 相同)
    /// </summary>
    public enum Enum_BackTo
    {
        NO = 0,
    }

    /// <summary>
    /// 图鉴类型 atlasType
    /// </summary>
    public enum Enum_Atlas
    {
        Furni = 1,
        JJCloth = 2,
    }
}
