/*
 * Pans the scene camera across the ground plane while the player drags with the primary button or
 * a finger. A press decides whether a drag may happen at all, and a move past a small pixel
 * threshold starts it and sends one event so crop tips hide. Each later frame moves the camera
 * against the pointer delta, kept inside a box around the position captured at awake. Release
 * resets the state.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园摄像机: 在场景上拖动时平移 (限制在范围内), 开始拖动时收起作物提示; 引导只允许点某块地时不能拖动
    /// </summary>
    public class FarmCamera : ViewBasic
    {
        private const float DragStartLimit = 10f;   // 按下后移动超过这些像素才开始拖动
        private const float DragSpeed = 0.02f;      // 拖动一个像素移动的距离
        private const float RangeX = 10f;           // 左右可移动的范围
        private const float RangeZ = 6f;            // 前后可移动的范围

        /// <summary>
        /// Start position captured in GameAwake; clamping is always measured from here, so repeated
        /// drags cannot creep the allowed box.
        /// </summary>
        private Vector3 _origin;
        private Vector3 _downPos;
        private Vector3 _lastPos;
        private bool _down = false;
        private bool _dragging = false;
        private FarmProxy _farmProxy;

        private FarmProxy TFarmProxy
        {
            get
            {
                if (_farmProxy == null)
                    _farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
                return _farmProxy;
            }
        }

        protected override void GameAwake()
        {
            _origin = transform.position;
        }

        protected override void GameUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The drag is armed only when the press misses UI and the farm proxy exists and
                // allows camera use; otherwise the whole press is ignored until the next button
                // down.
                _down = !RoomProxy.ClickUI() && TFarmProxy != null && TFarmProxy.FarmCameraUsefull();
                _dragging = false;
                _downPos = UIHelper.GetClickPos();
                _lastPos = _downPos;
            }
            else if (_down && Input.GetMouseButton(0))
            {
                Vector3 cur = UIHelper.GetClickPos();
                if (!_dragging)
                {
                    // Below the threshold the press still counts as a tap, so the camera stays
                    // still.
                    if (RoomMap.Vector3Equal(cur, _downPos, DragStartLimit))
                        return;
                    _dragging = true;
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_DragCameraHideTip.ToString(), null));
                }
                Vector3 delta = cur - _lastPos;
                _lastPos = cur;
                // Screen x maps to world x and screen y to world z, and subtracting makes the
                // scene follow the finger; e.g. a 50-pixel move to the right shifts the camera 1
                // unit left before clamping.
                Vector3 pos = transform.position - new Vector3(delta.x, 0, delta.y) * DragSpeed;
                // Example: with origin x 0, a target x of 12 is clamped to 10.
                pos.x = Mathf.Clamp(pos.x, _origin.x - RangeX, _origin.x + RangeX);
                pos.z = Mathf.Clamp(pos.z, _origin.z - RangeZ, _origin.z + RangeZ);
                transform.position = pos;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _down = false;
                _dragging = false;
            }
        }
    }
}
