/*
 * Loads one widget's placement record by ID. The record gives the asset bundle, the prefab name,
 * the mount-point path under the model, and the local position, rotation and scale, each parsed
 * from a comma-separated string. A missing record leaves the strings null and the vectors at zero.
 */
using UnityEngine;
using proto;

namespace melbeVo
{
    public class ClothWidget
    {
        public string m_Bundle;
        public string m_Prefab;
        public string m_Point;
        public Vector3 m_Pos;
        public Vector3 m_Rotate;
        public Vector3 m_Scale;
        public uint m_ID;

        public ClothWidget(uint id)
        {
            m_ID = id;
            ClothWidgetVO info = DataBase.GetData<ClothWidgetVO>(m_ID.ToString());
            if (info != null)
            {
                m_Bundle = info.bundle;
                m_Prefab = info.prefab;
                m_Point = info.point;
                m_Pos = GetVector(info.pos);
                m_Rotate = GetVector(info.rotate);
                m_Scale = GetVector(info.scale);
            }
        }

        private Vector3 GetVector(string s)
        {
            // An empty string, or one with fewer than three numbers, gives Vector3.zero, which
            // makes m_Scale zero. Extra numbers are ignored: "1,2,3,4" gives (1,2,3).
            if (string.IsNullOrEmpty(s))
            {
                return Vector3.zero;
            }
            float[] ss = UIHelper.StringToTArray<float>(s, ',');
            if (ss == null || ss.Length < 3)
            {
                return Vector3.zero;
            }
            else
            {
                return new Vector3(ss[0], ss[1], ss[2]);
            }
        }
    }

}
