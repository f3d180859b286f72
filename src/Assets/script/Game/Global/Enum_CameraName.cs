/*
 * Three camera names, implicitly numbered 0 to 2 in declaration order.
 */
namespace Assets.Script
{
    public enum Enum_CameraName
    {
        BattleCamera,
        UI_Camera,
        Camera,
    }

}
