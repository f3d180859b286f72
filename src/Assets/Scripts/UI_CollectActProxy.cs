/*
 * Holds the input type for a collect act, plus a static flag that is true from proxy creation
 * until disposal or the end of the act.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
using System;


namespace melbeVo
{
	public class UI_CollectActProxy : ProxyBasic
	{
		/// <summary>
		/// diffPlayer is only used in the yard scene. The icon is loaded only when both bundle and
		/// prefab are non-empty. The start and end actions may be null, and then they are skipped.
		/// </summary>
		public class CollectActData : IData
		{
			public uint petID;
			public Player diffPlayer;
			public bool haveCollectFx;
			public List<Res> rewardList;
			public string bundle;
			public string prefab;
            public Action startAction;
			public Action endAction;
		}


		public UI_CollectActProxy (string NAME) : base (NAME)
		{
		}

		public static bool IsInCollectAct = false;

		public override void OnCreate ()
		{
            IsInCollectAct = true;
        }

		public override void OnDispose ()
		{
            IsInCollectAct  = false;
        }
	}
}
