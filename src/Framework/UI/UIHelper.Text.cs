/*
 * Turns game data into display strings: reward lists through ConvertDataMgr, text ids into Text
 * labels and mail bodies, and clothing time limits into day and clock formats. Text ids are
 * resolved through ConvertDataMgr.GetTextByID, with a replace string passed along.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public static partial class UIHelper
    {
        /// <summary>
        /// Res 表 -> 掉落显示数据
        /// </summary>
        public static System.Collections.Generic.List<dropData> Res2DropData(this System.Collections.Generic.List<proto.Res> res_list, bool is_by_pet = false)
        {
            return ConvertDataMgr.Res2DropData(res_list, is_by_pet);
        }

        /// <summary>
        /// 界面上固定文字的翻译: root 下 path 处的 Text 换成文本 id 的内容; logMissing 时找不到节点要报出来
        /// </summary>
        public static void TranslateStaticLable(this Transform root, string id, string replaceContent, string path, bool logMissing = true)
        {
            Transform node = root.Find(path);
            // A missing node and a node without a Text component both count as missing. In either
            // case the label is left as it is.
            Text text = node != null ? node.GetComponent<Text>() : null;
            if (text == null)
            {
                if (logMissing)
                {
                    DebugTool.LogWarning("TranslateStaticLable: no Text at " + root.name + "/" + path);
                }
                return;
            }
            text.text = ConvertDataMgr.GetTextByID(id, replaceContent);
        }

        public static void TranslateStaticLable(this Transform root, string id, string path)
        {
            TranslateStaticLable(root, id, string.Empty, path);
        }

        /// <summary>
        /// 邮件里的文字: 文本 id (可带 "|替换内容") 换成文本, 其它原样
        /// </summary>
        public static string AnalysisMailText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Splits only at the first bar, so 1001|a|b gives id 1001 with replacement a|b.
            string[] parts = text.Split(new char[] { '|' }, 2);
            long id;
            // Text whose first part is not a whole number is treated as plain text and returned
            // unchanged, for example Hello|x.
            if (!long.TryParse(parts[0], out id))
            {
                return text;
            }
            return ConvertDataMgr.GetTextByID(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        /// <summary>
        /// 时装时限: time 是秒数 (isExpireTime 时是到期的时间戳); 不大于 0 为永久
        /// </summary>
        public static string GetClothTime(long time, bool isExpireTime = false)
        {
            if (time <= 0)
            {
                return "∞";
            }
            // For an expiry stamp, the remaining time is the stamp minus the current Unix time. A
            // past stamp goes negative and shows as 00:00:00 below.
            long seconds = isExpireTime ? time - DateTime2Timestamp(DateTime.Now) : time;
            if (seconds < 86400)
            {
                return TimeFormat((int)Math.Max(seconds, 0));
            }
            // Example: 90061 seconds gives 1d 01:01:01.
            return string.Format("{0}d {1}", seconds / 86400, TimeFormat((int)(seconds % 86400)));
        }
    }
}
