/*
 * Pairs an integer point id with a position; the POSTION overload stores the enum's number, so
 * SELF becomes id 1.
 */
using UnityEngine;

namespace melbeVo
{
    public class PetPointData:IData
    {
        public int pointID;
        public Vector3 pos;

        public enum POSTION { SELF = 1 }
        public PetPointData(POSTION point, Vector3 _pos) : this((int)point, _pos) { }

        public PetPointData(int point_id,Vector3 _pos)
        {
            pointID = point_id;
            pos = _pos;
        }
    }
}
