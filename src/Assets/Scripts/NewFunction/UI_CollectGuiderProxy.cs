/*
 * Holds the collect guide's state: the current record and its ID per instance, plus a static
 * camera config and pet target pose that each guide step overwrites.
 */
using UnityEngine;
using melbeVo;

namespace melbeVo
{
    public class UI_CollectGuiderProxy : ProxyBasic
    {
        public static PetYardConfig.CameraConfig CurCamera;
        public static Vector3 CurPetTarPos;
        public static Vector3 CurPetTarRot;


        public CollectGuiderVO _curVO;
        /// <summary>
        /// This default is overwritten with the same value whenever a guide starts.
        /// </summary>
        public string _curID = "1000";

        public UI_CollectGuiderProxy(string NAME) : base(NAME)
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
