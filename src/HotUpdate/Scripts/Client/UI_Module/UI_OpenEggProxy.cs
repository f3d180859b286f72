/*
 * Proxy paired with the open-egg command, created under the command's name; it keeps no state and
 * registers no events.
 */
using UnityEngine;
using LitJson;

namespace melbeVo
{
    public class UI_OpenEggProxy : ProxyBasic
    {
        public UI_OpenEggProxy(string NAME) :base(NAME){}

        public override void OnCreate()
        {

        }

        public override void OnDispose()
        {

        }
    }
}
