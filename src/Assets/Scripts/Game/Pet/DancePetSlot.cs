using System.Collections.Generic;
using UnityEngine;
using proto;
namespace melbeVo
{
    /// <summary>
    /// One dancer's seat in a dance room: who sits there, whether they lead, and their motion list.
    /// </summary>
    public class DancePetSlot:IData
    {
        /// <summary>
        /// 1.队长0.队员
        /// </summary>
        public bool isHeader;
        /// <summary>
        /// 1.自己 0.不是自己
        /// </summary>
        public bool isSelf  = false;
        /// <summary>
        /// 玩家信息
        /// </summary>
        public ShowMate player;
        /// <summary>
        /// 玩家动作集合
        /// </summary>
        public List<proto.Motion> motion_list;
    }
}
