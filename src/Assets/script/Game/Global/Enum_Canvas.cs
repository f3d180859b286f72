/*
 * Canvas identifiers with int values spread, not consecutively, from -99 up to 100.
 */
namespace Assets.Script
{
    public enum Enum_Canvas : int
    {
        MessageBoxCanvas_2d = 100,
        HighestCanvas = 20,
        GuiderFrontCanvas = 14,
        UI_GameGuiderCanvas = 12,
        CanvasFront = 11,
        RootCanvas = 1,
        Canvas = -1,
        CanvasForLoadingNoCamera_2d = -99,
    }
}
