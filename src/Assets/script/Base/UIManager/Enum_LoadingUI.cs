/*
 * Three loading UI commands with explicit int values 0 to 2.
 */
namespace Assets.Script
{
    public enum Enum_LoadingUI : int
    {
        showLoadingScene = 0,
        hideLoadingScene = 1,
        HideLoadingCover = 2
    }
}
