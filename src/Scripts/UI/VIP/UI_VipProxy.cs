/*
 * Has no state or handlers; UI_VipCommand creates it so views can fetch it by that command's name.
 */
namespace melbeVo
{
    using proto;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_VipProxy : ProxyBasic
    {
        public UI_VipProxy(string NAME) : base(NAME)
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
