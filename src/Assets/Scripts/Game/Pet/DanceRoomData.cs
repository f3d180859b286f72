using ProtoBuf;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// Describes a dance room: its name, base map config and scoring tag groups.
    /// </summary>
    public class DanceRoomData : IData
    {
        /// <summary>
        /// 手游舞池名称
        /// </summary>
        public string name;
        /// <summary>
        /// 手游舞池基础配置 俗称游戏地图
        /// </summary>
        public DanceDrillVO danceDrillvo;
        /// <summary>
        /// 评分标签组id
        /// </summary>
        public int[] tagIDs;
        /// <summary>
        /// 评分标签组分数
        /// </summary>
        public int[] tagScores;
    }
}
