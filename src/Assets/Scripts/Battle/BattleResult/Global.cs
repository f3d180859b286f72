/*
 * Static holder for one enum whose members have explicit, non-consecutive numbers, so comparisons
 * against stored values depend on those exact numbers.
 */
namespace melbeVo
{
    /// <summary>
    /// 全局的取值
    /// </summary>
    public static class Global
    {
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
    }
}
