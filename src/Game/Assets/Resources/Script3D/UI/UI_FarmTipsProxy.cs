/*
 * Proxy created by the farm tips command, holding no state.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_FarmTipsProxy : ProxyBasic
	{
		public UI_FarmTipsProxy(string NAME) :
			base(NAME)
		{
		}

		public override void OnCreate()
		{
			
		}
		
		public override void OnDispose()
		{
			
		}
	}
}
