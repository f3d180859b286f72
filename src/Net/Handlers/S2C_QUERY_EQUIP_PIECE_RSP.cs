/*
 * Decodes the equipment-piece query reply and forwards only its equip_piece count as
 * UpgradeCloth_QueryEquipPieceRsp; nothing is decoded or sent when CheckError reports an error.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_EQUIP_PIECE_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_EQUIP_PIECE_RSP rsp = getData<QUERY_EQUIP_PIECE_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.UpgradeCloth_QueryEquipPieceRsp.ToString(), rsp.equip_piece));
        }
    }
}
