/*
 * Eases the room camera toward a target X and Z every frame, so each feature only changes _targetX
 * or _targetZ and the lerp does the motion. A horizontal mouse drag moves the X target within
 * RangeX of the start position. On release it broadcasts the target so the player's pet can
 * follow. Events point the target at one side for decoration or near a making position. Edit mode
 * pulls the target back along Z. The per-frame update never touches Y.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间摄像机: 左右拖动查看房间 (我的宠物跟着走过去), 编辑模式时后退看全房间, 调整左右装潢时转到那一边,
    /// 合成时靠近正在合成的设施
    /// </summary>
    public class RoomCamera : ViewBasic
    {
        public static RoomCamera Inst = null;

        /// <summary>
        /// 正在合成的设施的位置
        /// </summary>
        public static Vector3 curMakingPos = Vector3.zero;

        /// <summary>
        /// Tested per axis through Vector3Equal, so a press becomes a drag once any axis has moved
        /// more than 10 pixels.
        /// </summary>
        private const float DragStartLimit = 10f;   // 按下后移动超过这些像素才开始拖动
        private const float DragSpeed = 0.02f;      // 拖动一个像素移动的距离
        private const float RangeX = 6f;            // 左右可移动的范围
        private const float SideX = 4f;             // 看左右装潢时偏过去的距离
        private const float EditBack = 2f;          // 编辑模式后退的距离
        private const float MakingDis = 3f;         // 合成时离设施的距离
        private const float TweenSpeed = 5f;

        /// <summary>
        /// The position captured at Awake is the reference for the drag range, the side offsets and
        /// the edit-mode pull-back.
        /// </summary>
        private Vector3 _normalPos;
        private float _targetX;
        private float _targetZ;
        private bool _making = false;
        private bool _down = false;
        private bool _dragging = false;
        private Vector3 _downPos;
        private Vector3 _lastPos;
        private RoomProxy _roomProxy;

        private RoomProxy TRoomProxy
        {
            get
            {
                if (_roomProxy == null)
                    _roomProxy = (RoomProxy)facade.GetProxy(RoomCommand.NAME);
                return _roomProxy;
            }
        }

        protected override void GameAwake()
        {
            Inst = this;
            _normalPos = transform.position;
            _targetX = _normalPos.x;
            _targetZ = _normalPos.z;

            facade.AddEvent(Event_Enum.Room_AdjustCamera2SeeDecoration.ToString(), EventAdjustCamera2SeeDecoration);
            facade.AddEvent(Event_Enum.Room_EnterOrExitMakingCamera.ToString(), EventEnterOrExitMakingCamera);
            facade.AddEvent(Event_Enum.Room_QueryMyPetPos.ToString(), EventQueryMyPetPos);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Room_AdjustCamera2SeeDecoration.ToString(), EventAdjustCamera2SeeDecoration);
            facade.RemoveEvent(Event_Enum.Room_EnterOrExitMakingCamera.ToString(), EventEnterOrExitMakingCamera);
            facade.RemoveEvent(Event_Enum.Room_QueryMyPetPos.ToString(), EventQueryMyPetPos);
            if (Inst == this)
            {
                Inst = null;
            }
        }

        protected override void GameUpdate()
        {
            UpdateDrag();

            Vector3 pos = transform.position;
            // Mathf.Lerp clamps its factor to 1, so each frame closes deltaTime*5 of the remaining
            // gap. At 60 fps that is about 8%, and a very long frame snaps straight to the target.
            pos.x = Mathf.Lerp(pos.x, _targetX, Time.deltaTime * TweenSpeed);
            pos.z = Mathf.Lerp(pos.z, _targetZ, Time.deltaTime * TweenSpeed);
            transform.position = pos;
        }

        /// <summary>
        /// 按编辑模式调整远近
        /// </summary>
        public void AdjustCamera()
        {
            // Only Z changes and X stays where it is. In edit mode the target is the normal Z
            // minus 2.
            _targetZ = _normalPos.z - (RoomProxy.EditorMode ? EditBack : 0);
        }

        private void UpdateDrag()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Whether this press may drag is decided once, at press time. It is refused while
                // making, during UpDowning, when the click hits UI, or when the proxy says the
                // camera is unusable.
                _down = !_making && !RoomProxy.UpDowning && !RoomProxy.ClickUI() && TRoomProxy != null && TRoomProxy.RoomCameraUsefull();
                _dragging = false;
                _downPos = UIHelper.GetClickPos();
                _lastPos = _downPos;
            }
            else if (_down && Input.GetMouseButton(0))
            {
                Vector3 cur = UIHelper.GetClickPos();
                // Until the drag starts, movement within 10 pixels on every axis is ignored; once
                // it starts, every movement counts.
                if (!_dragging && RoomMap.Vector3Equal(cur, _downPos, DragStartLimit))
                    return;
                _dragging = true;
                // Dragging right moves the view left. For example, 50 pixels right gives a change
                // of -1.0, clamped to the normal X plus or minus 6.
                _targetX = Mathf.Clamp(_targetX - (cur.x - _lastPos.x) * DragSpeed, _normalPos.x - RangeX, _normalPos.x + RangeX);
                _lastPos = cur;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (_dragging)
                {
                    // Sent only after a real drag, not a tap. It carries the target rather than
                    // the camera's current position, which may still be easing.
                    facade.DispatchEvent(new GameEvent(Event_Enum.Room_UpdateMyPetPos.ToString(), new Vector3(_targetX, transform.position.y, _targetZ)));
                }
                _down = false;
                _dragging = false;
            }
        }

        private bool EventAdjustCamera2SeeDecoration(object[] args)
        {
            // Malformed events are ignored but still report success.
            if (args == null || args.Length < 1)
                return true;
            bool left = (bool)args[0];
            // Left means the normal X minus 4 and right means plus 4; the Z target is left as it
            // was.
            _targetX = _normalPos.x + (left ? -SideX : SideX);
            return true;
        }

        private bool EventEnterOrExitMakingCamera(object[] args)
        {
            if (args == null || args.Length < 1)
                return true;
            _making = (bool)args[0];
            // Entering without a position still blocks dragging but keeps the old target. Leaving
            // restores Z through AdjustCamera, but X stays where making put it.
            if (_making && args.Length > 1)
            {
                curMakingPos = (Vector3)args[1];
                _targetX = curMakingPos.x;
                _targetZ = curMakingPos.z - MakingDis;
            }
            else if (!_making)
            {
                AdjustCamera();
            }
            return true;
        }

        private bool EventQueryMyPetPos(object[] args)
        {
            // Replies with the current camera position, which may be mid-tween, rather than the
            // target.
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_UpdateMyPetPos.ToString(), transform.position));
            return true;
        }
    }
}
