/*
 * Five combo input kinds, None first so it is the zero default.
 */
namespace Assets.Script
{
    public enum Enum_ComboType
    {
        None,
        Click,
        LongPress,
        DoubleClick,
        DoubleLongPress
    }
}
