/*
 * Battle camera rig. A focus point (left pet, right pet or their midpoint) plus the current
 * CameraArgs define a target: the look point is raised by up above the focus, and the camera sits
 * back units behind it, pitched by deltaY and turned by deltaX plus the accumulated yaw. initData
 * sets the opening focus and snaps the camera there. BattleCameraCtr events either snap at once
 * through place or start a moveTime lerp that Update drives. Rotating shots also add yaw every
 * frame at rotateSpeed.
 */
using System;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 标记显示战斗的摄像机 (由 BattleCameraCtr 移动)
    /// </summary>
    public class BattleCamera : MonoBehaviour
    {
    }

    /// <summary>
    /// 战斗镜头: 监听 Event_Enum.BattleCameraCtr (镜头类型, 左位置, 右位置, [bool], CameraArgs),
    /// 对准左/右/中间的宠物; Quickly 立即到位, 其它平滑移动, Rotate 绕中间旋转 (Combo 表演)
    /// </summary>
    public class BattleCameraCtr : MonoBehaviour
    {
        /// <summary>
        /// 平滑移动用时
        /// </summary>
        public float moveTime = 0.5f;
        /// <summary>
        /// 旋转镜头每秒转过的角度
        /// </summary>
        public float rotateSpeed = 20f;

        private Vector3 posL;
        private Vector3 posR;

        private Vector3 focus;
        /// <summary>
        /// The default offset has no angles and sits 2 units back and 0.5 up; it is replaced only
        /// when an event carries a CameraArgs.
        /// </summary>
        private CameraArgs curArgs = new CameraArgs(0, 0, 2f, 0.5f);
        private float yaw;
        private float rotateDir;

        private Vector3 fromPos;
        private Vector3 fromLook;
        /// <summary>
        /// This holds the point last looked at, so a new lerp starts from where the camera was
        /// really aiming, even in mid-move.
        /// </summary>
        private Vector3 curLook;
        /// <summary>
        /// -1 means no move is running; 0 or more is the number of seconds elapsed in the current
        /// lerp.
        /// </summary>
        private float moveDelta = -1;

        void Awake()
        {
            Facade.instance.AddEvent(Event_Enum.BattleCameraCtr.ToString(), onCameraCtr);
        }

        void OnDestroy()
        {
            Facade.instance.RemoveEvent(Event_Enum.BattleCameraCtr.ToString(), onCameraCtr);
        }

        public void initData(Vector3 pos_l, Vector3 pos_r, Enum_BattleType battle_type)
        {
            posL = pos_l;
            posR = pos_r;
            // Single and PVPChallenge battles frame only the left pet; every other battle type
            // frames the midpoint.
            focus = battle_type == Enum_BattleType.Single || battle_type == Enum_BattleType.PVPChallenge ? posL : (posL + posR) * 0.5f;
            yaw = 0;
            rotateDir = 0;
            moveDelta = -1;
            place(transform);
        }

        /// <summary>
        /// Combo: 只记下宠物位置, 镜头由 ForComboCameraInit 放好
        /// </summary>
        public void initDataForCombo(Vector3 pos_l, Vector3 pos_r, Enum_BattleType battle_type)
        {
            // Focus, yaw and the camera itself are left unchanged here.
            posL = pos_l;
            posR = pos_r;
        }

        private bool onCameraCtr(object[] args)
        {
            Enum_BattleCameraType _type = (Enum_BattleCameraType)args[0];
            posL = (Vector3)args[1];
            posR = (Vector3)args[2];
            // The last argument is taken as the CameraArgs whatever the argument count, so both
            // (type, l, r, flag, args) and (type, l, r, args) work; a non-CameraArgs value keeps
            // the old offset.
            CameraArgs _args = args[args.Length - 1] as CameraArgs;
            if (_args != null)
            {
                curArgs = _args;
            }

            bool is_quick = false;
            rotateDir = 0;
            // Every event resets yaw and stops rotation, so any new shot ends a rotating one; the
            // rotate cases set the direction again below.
            yaw = 0;
            switch (_type)
            {
                case Enum_BattleCameraType.Left:
                case Enum_BattleCameraType.LeftQuickly:
                    focus = posL;
                    is_quick = _type == Enum_BattleCameraType.LeftQuickly;
                    break;
                case Enum_BattleCameraType.Right:
                case Enum_BattleCameraType.RightQuickly:
                    focus = posR;
                    is_quick = _type == Enum_BattleCameraType.RightQuickly;
                    break;
                case Enum_BattleCameraType.Middle:
                case Enum_BattleCameraType.MiddleQuickly:
                    focus = (posL + posR) * 0.5f;
                    is_quick = _type == Enum_BattleCameraType.MiddleQuickly;
                    break;
                // Rotate cases leave is_quick false, so they first glide to the target and then
                // keep turning: Middle and Right turn +1, Left turns -1.
                case Enum_BattleCameraType.RotateCameraMiddle:
                    focus = (posL + posR) * 0.5f;
                    rotateDir = 1;
                    break;
                case Enum_BattleCameraType.RotateCameraLeft:
                    focus = (posL + posR) * 0.5f;
                    rotateDir = -1;
                    break;
                case Enum_BattleCameraType.RotateCameraRight:
                    focus = (posL + posR) * 0.5f;
                    rotateDir = 1;
                    break;
                // Enum values not listed here keep the old focus and fall through to a smooth
                // move.
                case Enum_BattleCameraType.ForComboCameraInit:
                    focus = (posL + posR) * 0.5f;
                    is_quick = true;
                    break;
            }

            if (is_quick)
            {
                moveDelta = -1;
                place(transform);
            }
            else
            {
                // The lerp starts from the current position and look; its end point is recomputed
                // each frame, so it follows any yaw change.
                fromPos = transform.position;
                fromLook = curLook;
                moveDelta = 0;
            }
            return true;
        }

        void Update()
        {
            if (rotateDir != 0)
            {
                // yaw also grows during a lerp, so a rotating shot turns while it travels in; at
                // 20 degrees per second and 60 fps that is about 0.33 degrees per frame.
                yaw += rotateDir * rotateSpeed * Time.deltaTime;
            }
            if (moveDelta >= 0)
            {
                moveDelta += Time.deltaTime;
                // A moveTime of 0 or less finishes the move in a single frame.
                float t = moveTime <= 0 ? 1 : Mathf.Clamp01(moveDelta / moveTime);
                Vector3 to_pos;
                Vector3 to_look;
                target(out to_pos, out to_look);
                transform.position = Vector3.Lerp(fromPos, to_pos, t);
                curLook = Vector3.Lerp(fromLook, to_look, t);
                transform.LookAt(curLook);
                if (t >= 1)
                {
                    moveDelta = -1;
                }
            }
            else if (rotateDir != 0)
            {
                // Once the lerp has ended, a rotating shot snaps to its target every frame,
                // because the target moves with yaw.
                place(transform);
            }
        }

        /// <summary>
        /// 镜头位置: 对准点上方 up 处, 向后 back, deltaX/deltaY 为水平/俯仰角度
        /// </summary>
        private void target(out Vector3 pos, out Vector3 look)
        {
            look = focus + Vector3.up * curArgs.up;
            // With the default args (0, 0, 2, 0.5) and yaw 0, the camera sits at focus + (0, 0.5,
            // -2) and looks at focus + (0, 0.5, 0).
            pos = look + Quaternion.Euler(curArgs.deltaY, curArgs.deltaX + yaw, 0) * (Vector3.back * curArgs.back);
        }

        private void place(Transform trans)
        {
            Vector3 pos;
            target(out pos, out curLook);
            trans.position = pos;
            trans.LookAt(curLook);
        }
    }
}
