/*
 * Keeps raise-pet values shared through static fields: a position, a rotation and a reached flag.
 * It also declares the raise-state and extra-click enums. Create and dispose register nothing.
 */
using UnityEngine;
using proto;

namespace melbeVo
{
    public class UI_RaisePetProxy : ProxyBasic
    {
        public static Vector3 RaisePos;

        public static Vector3 RaiseRot;

        public UI_RaisePetProxy(string NAME)
            : base(NAME)
		{
		}

        public static bool RunToRaiseReached = false;

        public enum RaiseState
        {
            None,
			Enter,      // 进入
			Train,      // 培养
            Hungry,     // 饥饿
            Mood,       // 心情
            Cleaness,   // 清洁
			Thirst      // 口渴
        }

        public enum ExtraPar //额外点击参数
        {
            None,
            Train
        }
        

		public override void OnCreate()
		{
		}

		public override void OnDispose()
		{
		}
    }
}
