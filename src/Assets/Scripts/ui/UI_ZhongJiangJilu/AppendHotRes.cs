/*
 * Resolves every asset name to the same UI bundle name, whatever name is passed.
 */
namespace melbeVo
{
    /// <summary>
    /// 界面资源所在的包
    /// </summary>
    public static class AppendHotRes
    {
        public static string GetResPath(string assetName)
        {
            return Enum_Bundle.ui_bundle.ToString();
        }
    }
}
