/*
 * Carries the ranking rows and the red packet reward from the rank command to its view.
 */
using UnityEngine;
using System.Collections.Generic;

namespace melbeVo
{
    public class DanceRankDataUI : IData
    {
        //排行榜数据
        public List<DanceRankItemDataUI> rankItemDatas = new List<DanceRankItemDataUI>();

        //红包数据
        public RedPacketRewardDataUI redPacketData = new RedPacketRewardDataUI();
    }
}
