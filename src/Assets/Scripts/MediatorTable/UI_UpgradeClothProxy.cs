/*
 * Holds the player's equip piece count for the clothing upgrade screen. The count is set from the
 * piece query reply, which has one argument, or from the slot upgrade reply, whose second argument
 * is the count. After either update, UpgradeCloth_RefreshEquipPiece is dispatched with no
 * arguments, and the slot items redraw their piece labels. Both handlers are added in OnCreate and
 * removed in OnDispose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;
using melbeVo;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class UI_UpgradeClothProxy : ProxyBasic
    {
        //套装碎片个数

        public int equipPiece;

        public UI_UpgradeClothProxy(string NAME)
            : base(NAME)
        {
            
        }

        public override void OnCreate()
        {
            //注册事件
            facade.AddEvent(Event_Enum.UpgradeCloth_QueryEquipPieceRsp.ToString(), EventQueryEquipPieceRsp);
            facade.AddEvent(Event_Enum.UpradeCloth_UpgradeEquipSlotRsp.ToString(), EventUpgradeEquipSlotRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UpgradeCloth_QueryEquipPieceRsp.ToString(), EventQueryEquipPieceRsp);
            facade.RemoveEvent(Event_Enum.UpradeCloth_UpgradeEquipSlotRsp.ToString(), EventUpgradeEquipSlotRsp);
        }


        private bool EventUpgradeEquipSlotRsp(object[] args)
        {
            // Replies with null args or a different length are ignored, the count is kept, and
            // true is still returned.
            if (args == null || args.Length != 2)
                return true;
            // Unboxing with (int) only accepts a boxed int; a boxed long here throws
            // InvalidCastException.
            equipPiece = (int) args[1];
            facade.DispatchEvent(new GameEvent(Event_Enum.UpgradeCloth_RefreshEquipPiece.ToString(), null));
            return true;
        }

        private bool EventQueryEquipPieceRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            equipPiece = (int) args[0];
            facade.DispatchEvent(new GameEvent(Event_Enum.UpgradeCloth_RefreshEquipPiece.ToString(), null));
            return true;
        }
    }

}
