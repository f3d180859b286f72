/*
 * On a successful chapter award fetch, applies the player diff, then dispatches res_list together
 * with awarded_chapters as StageAtlas_GetResRsp. Error codes end the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FETCH_CHAPTER_AWARD_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FETCH_CHAPTER_AWARD_RSP rsp = getData<FETCH_CHAPTER_AWARD_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.StageAtlas_GetResRsp.ToString(), rsp.res_list, rsp.awarded_chapters));
        }
    }
}
