/*
 * Dispatches the whole FETCH_SCENE_OUTPUT_RSP as SceneInteraction_FetchRsp, and only then its
 * player diff. Error codes flagged by MsgPool.CheckError end the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FETCH_SCENE_OUTPUT_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FETCH_SCENE_OUTPUT_RSP rsp = getData<FETCH_SCENE_OUTPUT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.SceneInteraction_FetchRsp.ToString(), rsp));
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        }
    }
}
