/*
 * Plain data for one player slot on the match screen: name, head image URL, medal text, arena
 * grade, sex, and a start and end count that UI_MatchItem rolls its medal number between.
 */
using UnityEngine;
using proto;
using melbeVo.Net;
using AssetBundles;
using UnityEngine.UI;
using LitJson;

namespace melbeVo
{
    public class MatchItem
    {
        public string name;
        public string medal;
        public string headUrl;
        public int grade;
        public SEX sex;
        public int startNum;
        public int endNum;

        /// <summary>
        /// Only the name and head URL are required; the rest default to grade 1, girl, and counts
        /// of 0.
        /// </summary>
        public MatchItem(string _name, string _icon, string _medal = "", int grade = 1, SEX _sex = SEX.GIRL, int start_num = 0, int end_num = 0)
        {
            name = _name;
            headUrl = _icon;
            medal = _medal;
            sex = _sex;
            this.grade = grade;
            startNum = start_num;
            endNum = end_num;
        }
    }
}
