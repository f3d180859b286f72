/*
 * Plain data for UI_PetHeadName.InitData: the name and level texts, the scene object the label
 * follows, and the team flags that decide whether the captain badge and kick-out button are shown.
 */
using melbeVo;
using UnityEngine;

namespace melbeVo
{
    public class PetHeadNameDataUI :IData
    {
        public int lv;
        public string name;
        public GameObject target;
        //1.队长0.队员
        public bool isHeader;

        public bool isSelf;

        public bool isSelfIsHeader;

        public uint playerID;

        //称谓id
        public int petTitle;

        //调教师等级/段位
        public uint trainerLayer;

        /// <summary>
        /// 舞池类型
        /// </summary>
        public Enum_PetOutType danceType;
             
    }
}
