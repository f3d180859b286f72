/*
 * Sign-in day position relative to today: Before, Today, After, numbered 0 to 2.
 */
namespace Assets.Script
{
    public enum Enum_SignInDayType
    {
        Before,
        Today,
        After,
    }
}
