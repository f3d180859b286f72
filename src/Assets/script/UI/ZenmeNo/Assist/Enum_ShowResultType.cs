/*
 * Four result display kinds, implicitly numbered 0 to 3 starting from compare.
 */
namespace Assets.Script
{
    public enum Enum_ShowResultType
    {
        compare,
        firstRecord,
        newRecord,
        score,
    }
}
