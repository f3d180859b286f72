/*
 * Caches the order mission item list for the farm screen and answers item amount queries from it.
 * OnCreate subscribes to the backpack response and land change events, clears the main mission tip
 * data, and sends the item query request. The list stays empty until the response replaces it.
 * OnDispose removes the subscriptions and clears the tip data again.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;

namespace melbeVo{
	public class UI_FarmProxy : ProxyBasic {
		private List<Item> items = new List<Item>();
		public UI_FarmProxy(string NAME) : base(NAME){}

		public override void OnCreate() {
			facade.AddEvent(Event_Enum.OrderMission_BackpackRsp.ToString(),EventBackpackRsp);
			facade.AddEvent(Event_Enum.Farm_ChangeOneLand.ToString(),EventChangeOneLand);

			UI_MainMissionTip.CleanData();
			C2S_ORDER_MISSION_QUERY_ITEM_REQ c = new C2S_ORDER_MISSION_QUERY_ITEM_REQ();
			c.execute();
		}

		public override void OnDispose(){
			facade.RemoveEvent(Event_Enum.OrderMission_BackpackRsp.ToString(),EventBackpackRsp);
			facade.RemoveEvent(Event_Enum.Farm_ChangeOneLand.ToString(),EventChangeOneLand);
			UI_MainMissionTip.CleanData();
		}
		/// <summary>
		/// Expects three arguments: args[1] is the FarmCtrType and args[2] a List&lt;Res&gt;. Only
		/// Get actions count, adding each resource amount to the cached item with the same id; ids
		/// not in the cache are ignored.
		/// </summary>
		private bool EventChangeOneLand(params object[] args){
			if(args == null || args.Length != 3){
				return true;
			}
			UI_FarmCtrProxy.FarmCtrType type = (UI_FarmCtrProxy.FarmCtrType)args[1];
			if(type != UI_FarmCtrProxy.FarmCtrType.Get){
				return true;
			}
			List<Res> ls = (List<Res>)args[2];
			foreach(Res r in ls){
				Item item = items.Find(x=>{return x.id == r.id;});
				if(item != null){
					item.amount += r.amount;
				}
			}
           
            return true;
		}


		/// <summary>
		/// Returns 0 for an id not in the cache.
		/// </summary>
		public int GetItemAmt(uint id){
			int ret = 0;
            Item item = items.Find(x => { return x.id == id; });
            if (item != null) {
                ret = (int)item.amount;
            }
			return ret;
		} 
		private bool EventBackpackRsp(params object[] args){
			if(args == null || args.Length != 1){
				return true;
			}
			ORDER_MISSION_QUERY_ITEM_RSP data = (ORDER_MISSION_QUERY_ITEM_RSP)args[0];
			// Replaces the whole cache with the response's list instead of merging into it.
			items = data.item_list;
			return true;
		}
	}
}
