/*
 * Gives chat views a shared static word filter. setWordsFilter installs Filter as FilterFn and
 * loads a '|'-separated word list. Filter masks each listed word, ignoring case, with as many '*'
 * as the word has characters.
 */
using System;
using System.Collections.Generic;
using melbeVo;

/// <summary>
/// 聊天界面的基类: 带敏感词过滤 (WordFilter)
/// </summary>
public abstract class ChatBase : ViewBasic
{
    /// <summary>
    /// 敏感词过滤: 设好后 FilterFn 把文字中词表 (以 '|' 分隔) 的敏感词换成 '*', 词表空时原样返回 (私聊界面只经 FilterFn 显示文字)
    /// </summary>
    public static class WordFilter
    {
        private static List<string> _keyWords = new List<string>();

        public static Func<string, string> FilterFn;

        public static void setWordsFilter(string words)
        {
            FilterFn = Filter;
            SetKeyWords(string.IsNullOrEmpty(words) ? new string[0] : words.Split('|'));
        }

        public static void SetKeyWords(string[] keyWords)
        {
            // Empty entries, such as those from '||' or a trailing '|', are dropped so Replace is
            // never given an empty word.
            _keyWords = new List<string>(keyWords).FindAll(w => !string.IsNullOrEmpty(w));
            // 长词先换, 免得被其中的短词拆开
            _keyWords.Sort((a, b) => b.Length.CompareTo(a.Length));
        }

        private static string Filter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            foreach (string word in _keyWords)
            {
                // With the words 'bad|badword' and the text 'BadWord', the result is '*******',
                // because the longer word is replaced first.
                text = text.Replace(word, new string('*', word.Length), StringComparison.OrdinalIgnoreCase);
            }
            return text;
        }
    }
}
