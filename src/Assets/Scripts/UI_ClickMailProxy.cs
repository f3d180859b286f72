/*
 * An empty named proxy; its create and dispose hooks do nothing.
 */
using UnityEngine;
namespace melbeVo
{
	public class UI_ClickMailProxy : ProxyBasic
	{
		public UI_ClickMailProxy (string NAME) : base (NAME)
		{
		}
		
		public override void OnCreate ()
		{
		}

		public override void OnDispose ()
		{
			
		}
	}
}
