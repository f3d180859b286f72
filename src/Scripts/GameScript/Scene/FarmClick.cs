/*
 * Turns a short tap on the 3D scene into a Farm_Click3DObj event carrying the hit collider and
 * point. Update is a plain method, not a Unity callback, so whatever holds this object must call
 * it each frame. It records where and when the press began, then on release requires no UI under
 * the pointer, little movement and at most one second held. Only then does it raycast from the
 * main camera through RayClick, which other code can also call on its own.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园和房间的 3D 点击: 按下与抬起在同一处 (没有拖动, 没有点在界面上) 时, 用射线找到点中的物体, 派发 Farm_Click3DObj
    /// </summary>
    public class FarmClick
    {
        /// <summary>
        /// 点中的碰撞体和点中的位置
        /// </summary>
        public class Click3DInfo
        {
            public Collider col;
            public Vector3 pos;

            public void Init(RaycastHit hit)
            {
                col = hit.collider;
                pos = hit.point;
            }
        }

        private const float ClickMoveLimit = 10f;   // 按下后移动超过这些像素算拖动
        private const float ClickTimeLimit = 1f;    // 按住超过这些秒不算点击
        private const float RayDistance = 100f;

        private bool _down = false;
        private Vector3 _downPos;
        private float _downTime;

        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press that starts over UI leaves _down false, so its release is ignored.
                _down = !RoomProxy.ClickUI();
                _downPos = UIHelper.GetClickPos();
                _downTime = Time.realtimeSinceStartup;
            }
            else if (_down && Input.GetMouseButtonUp(0))
            {
                _down = false;
                // Any of these makes the release a UI tap, a drag or a long press rather than a
                // scene click.
                if (RoomProxy.ClickUI()
                    || !RoomMap.Vector3Equal(UIHelper.GetClickPos(), _downPos, ClickMoveLimit)
                    || Time.realtimeSinceStartup - _downTime > ClickTimeLimit)
                {
                    return;
                }

                Click3DInfo info = new Click3DInfo();
                info.Init(RayClick());
                // A miss leaves the default hit, whose collider is null, so nothing is dispatched.
                if (info.col != null)
                {
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Farm_Click3DObj.ToString(), info));
                }
            }
        }

        /// <summary>
        /// 从主摄像机向点击处发射线, 没点中时碰撞体为空
        /// </summary>
        public static RaycastHit RayClick()
        {
            RaycastHit hit = new RaycastHit();
            if (Camera.main != null)
            {
                // The ray reaches 100 units; the bool result is not used, the out hit alone tells
                // the caller whether something was struck.
                Physics.Raycast(Camera.main.ScreenPointToRay(UIHelper.GetClickPos()), out hit, RayDistance);
            }
            return hit;
        }
    }
}
