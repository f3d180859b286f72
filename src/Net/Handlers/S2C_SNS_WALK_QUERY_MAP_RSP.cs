/*
 * Stores the decoded walk map reply in UI_WalkPetProxy.mapRsp, then turns it into JSON through
 * LBS_Map and Unity's JsonUtility and hands that to SDK_PluginMgr.
 */
using proto;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_QUERY_MAP_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_WALK_QUERY_MAP_RSP rsp = getData<SNS_WALK_QUERY_MAP_RSP>();
            UI_WalkPetProxy.mapRsp = rsp;
            // 地图界面上的标注: 宝藏与附近的玩家
            SDK_PluginMgr.SetMapAnnotations(JsonUtility.ToJson(new LBS_Map(rsp)));
        }
    }
}
