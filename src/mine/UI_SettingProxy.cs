/*
 * Holds the music and sound-effect flags as static fields. They are shared across instances,
 * readable without a proxy, and start true.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_SettingProxy : ProxyBasic
	{
		public UI_SettingProxy(string NAME) : base(NAME) { }


        public static bool IsSoundOpen=true;
        public static bool IsSoundEffectOpen = true;
        // 设置类型
	    public enum SetType
	    {
	        Sound,
	        SoundEffect
	    }
		public override void OnCreate()
		{

		}

		public override void OnDispose()
		{
		}
	}
}
