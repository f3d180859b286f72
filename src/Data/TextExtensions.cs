/*
 * An extension that turns a text id string into its text by passing the id and replacement content
 * on to ConvertDataMgr.GetTextByID.
 */
namespace melbeVo
{
    /// <summary>
    /// 文本ID的简写: "373".GetTextByID()
    /// </summary>
    public static class TextExtensions
    {
        public static string GetTextByID(this string _id, string replace_content = "")
        {
            return ConvertDataMgr.GetTextByID(_id, replace_content);
        }
    }
}
