/*
 * Holds the shared state and data shapes for the raise panel, including static flags read by the
 * item tiles; PetReadyCurRaise is cleared when the proxy is created and when it is disposed.
 */
using proto;
using UnityEngine;

namespace melbeVo
{
	public class UI_DoRaiseProxy : ProxyBasic
	{		
        public static bool IsInFeeding = false;

		public UI_DoRaiseProxy (string NAME) : base (NAME) { }

		public class DoRaiseInitData : IData
		{
			public FEED_ATTR raiseType;
			public bool fromSceneTrigger;
		}

        public class DoRaiseItemData
        {
            public FeedVO vo;
            public Item item;

            public DoRaiseItemData(FeedVO v)
            {
                vo = v;
                item = new Item();
                // The item id is the first value parsed from the feed entry's id string, and the
                // owned amount starts at zero.
                item.id = UIHelper.StringToTArray<uint>(v.id)[0];
                item.amount = 0;
            }
        }

		public static bool PetReadyCurRaise = false;

		public override void OnCreate ()
		{
			PetReadyCurRaise = false;
		}

		public override void OnDispose ()
		{
			PetReadyCurRaise = false;			
		}         
	}
}
