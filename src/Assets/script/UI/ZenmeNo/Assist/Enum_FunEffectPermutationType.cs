/*
 * Fun effect permutation kinds with explicit int values 0 to 3, None at zero.
 */
namespace Assets.Script
{
    public enum Enum_FunEffectPermutationType : int
    {
        None = 0,
        AllSingle = 1,
        AllGroup = 2,
        Other = 3,
    }
}
