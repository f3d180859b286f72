/*
 * Proxy created by UI_ActivationCodeCommand; its only state is two static sound flags, both true
 * by default.
 */
namespace melbeVo
{
	public class UI_ActivationCodeProxy : ProxyBasic
	{
		public UI_ActivationCodeProxy(string NAME) : base(NAME)
		{
		}

		public static bool IsSoundOpen = true;
		
		public static bool IsSoundEffectOpen = true;
		
		public override void OnCreate ()
		{
	
		}
		
		public override void OnDispose ()
		{

		}
	}
}
