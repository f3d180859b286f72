/*
 * Three describe types valued 1 to 3, with None last rather than at zero.
 */
namespace Assets.Script
{
    public enum Enum_DescribeType
    {
        GroupEffect = 1,
        SpecialEffect = 2,
        None = 3
    }
}
