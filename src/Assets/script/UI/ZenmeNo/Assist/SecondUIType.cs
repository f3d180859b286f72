/*
 * Second UI kinds with explicit int values 0 to 3; None is 3, not zero.
 */
namespace Assets.Script
{
    public enum Enum_SecondUIType : int
    {
        BoxDetial = 0,
        Match = 1,
        ChallengePVP = 2,
        None = 3
    }
}
