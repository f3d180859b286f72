/*
 * Describes one cloth item. The constructor looks up the item's record by ID, stores its equip
 * slot, and creates one ClothWidget for each widget ID listed for the current pose. ClothMgr
 * builds a fresh instance on every put-on or take-off request.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    public class ClothInfo
    {

        public EQUIP_POS m_Type;
        public List<ClothWidget> m_Widgets;
        public uint m_ID;

        public ClothInfo(uint id, ClothMgr.PoseType pose)
        {

            m_ID = id;
            m_Widgets = new List<ClothWidget>();
            ClothVO data = DataBase.GetData<ClothVO>(m_ID.ToString());
            if (data != null)
            {
                m_Type = (EQUIP_POS)data.type;
                uint[] ids = null;
                switch (pose)
                {
                    //非人类类造型。
                    case ClothMgr.PoseType.LikeAnimal:
                        // The widget list is a comma-separated ID string, and the pose chooses
                        // which column is read. Any other pose leaves ids null, so the item gets
                        // an empty widget list.
                        ids = UIHelper.StringToTArray<uint>(data.yardClothWidget, ',');
                        break;
                    //人类类造型
                    case ClothMgr.PoseType.LikeHuman:
                        ids = UIHelper.StringToTArray<uint>(data.battleClothWidget, ',');
                        break;
                    default:
                        break;
                }
                InitWidget(ids);
            }

        }

        public void InitWidget(uint[] widgetIDs)
        {

            // Null or empty input returns here and leaves m_Widgets empty, never null, so callers
            // can iterate it without checks.
            if (widgetIDs == null || widgetIDs.Length <= 0)
            {
                return;
            }
            for (int i = 0, count = widgetIDs.Length; i < count; i++)
            {
                m_Widgets.Add(new ClothWidget(widgetIDs[i]));
            }
        }




    }

}
