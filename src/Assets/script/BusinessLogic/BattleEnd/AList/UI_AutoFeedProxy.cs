/*
 * Holds the auto-feed options for the settings screen. OnCreate subscribes to the query response
 * and OnDispose unsubscribes. Each response replaces the item list, the pet list and _opts, then
 * AutoFeed_QueryOK is dispatched for listeners. Views such as the pet item edit _opts.pet_list
 * directly, so that list lives here.
 */
using System.Collections.Generic;
using proto;
using UnityEngine;


namespace melbeVo
{
    //设置界面 动态玩法 喂食数据保存处理
    public class UI_AutoFeedProxy : ProxyBasic
    {
          public AutoFeedOpts _opts;

          public List<Item> _feedItemList = new List<Item>();
          public List<uint> _petList = new List<uint>();

        public UI_AutoFeedProxy(string NAME)
            : base(NAME)
        {
        }

        public override void OnCreate()
        {

            facade.AddEvent(Event_Enum.AutoFeed_QueryRsp.ToString(), EventQueryRsp);
        }
        public override void OnDispose()
        {            
            facade.RemoveEvent(Event_Enum.AutoFeed_QueryRsp.ToString(), EventQueryRsp);
         }

         bool EventQueryRsp(params object[] args)
        {
            // A missing or malformed argument array is ignored, and the handler still returns
            // true.
            if (args == null || args.Length != 1)
                return true;

            QUERY_AUTO_FEED_OPTS_RSP rsp = (QUERY_AUTO_FEED_OPTS_RSP)args[0];

            // The response's lists are assigned directly, so these fields refer to the same list
            // objects as the message.
            _feedItemList = rsp.item_list;
            _petList = rsp.pet_list;
            _opts = rsp.opts;

          
            facade.DispatchEvent(new GameEvent(Event_Enum.AutoFeed_QueryOK.ToString(), null));

            return true;
        }

      }
}
