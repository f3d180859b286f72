/*
 * Day or night, with Day as the zero default value.
 */
namespace Assets.Script
{
    public enum Enum_DayNight
    {
        Day,
        Night,
    }
}
