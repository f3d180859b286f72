/*
 * Home-screen proxy with two static flags; creation clears the main-mission index, and disposal
 * clears it too and sets both flags to false.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_HomeProxy : ProxyBasic
    {
        public static bool _uiHomeAwaked = false;
        public static bool _isLogin = false;

        public UI_HomeProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            UI_MainMissionTip.CleanData();
        }

        public override void OnDispose()
        {
            UI_MainMissionTip.CleanData();
            _isLogin = false;
            _uiHomeAwaked = false;
        }
    }
}
