/*
 * Shows or hides the placement grid lines, which are all the child objects, in response to
 * edit-mode events, and lifts the grid to the current floor. InitConfig must run before RefreshPos
 * because it captures the base height that RefreshPos adds the floor offset to.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间的摆放格子线: 编辑模式下显示, 跟着当前楼层的高度
    /// </summary>
    public class RoomGrid : ViewBasic
    {
        private float _baseY;

        protected override void GameAwake()
        {
            facade.AddEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), EventEnterOrExitEditMode);
        }

        /// <summary>
        /// 记下一楼的高度, 不在编辑模式时隐藏格子线
        /// </summary>
        public void InitConfig()
        {
            // Expects the transform to be at ground-floor height; calling this after RefreshPos
            // would take the lifted height as the base.
            _baseY = transform.position.y;
            ShowLines(RoomProxy.EditorMode);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), EventEnterOrExitEditMode);
        }

        /// <summary>
        /// 移到当前楼层
        /// </summary>
        public void RefreshPos()
        {
            Vector3 pos = transform.position;
            // Y is recomputed from the base each time rather than added to, so repeated calls do
            // not accumulate.
            pos.y = _baseY + RoomProxy.GetHouseYOffset;
            transform.position = pos;
        }

        private void ShowLines(bool show)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(show);
            }
        }

        private bool EventEnterOrExitEditMode(object[] args)
        {
            // Events with anything other than exactly one argument are ignored.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            ShowLines((bool)args[0]);
            return true;
        }
    }
}
