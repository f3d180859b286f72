/*
 * Moves a pet across the scene. It picks a destination for the requested MoveType, hands it to a
 * TurnCharactorByAnim that is ticked every frame, and reports arrival to the pet's PlayMakerFSM.
 * Assigning SetMove starts IEDoMove, which fills the waypoint queue m_ListQue through
 * SetDoMoveWithMoveType and starts StartPoint2Point. StartPoint2Point takes one point and
 * registers ReachedCallBackFunc for arrival, and that callback either starts the next leg or sends
 * a per-type FSM event and sets MoveFinished. Floor clicks arrive as Pet_ClickMove events and are
 * filtered by the FSM's PetData and AIState before the FSM is told to switch to a clicked move.
 * Init, run from GameAwake, must come first because it sets m_Host, scenePointMgr and m_TurnMgr.
 */
using melbeVo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PetMoveMgr : ViewBasic
{
    /// <summary>
    /// A random waypoint is accepted only when its horizontal distance from the pet lies between
    /// MOVE_MIN_DIS and MOVE_MAX_DIS, unless no other candidate is left (see GetARandomPoint).
    /// </summary>
    private const float MOVE_MIN_DIS =2f;
    private const float MOVE_MAX_DIS = 8f;

    public bool m_IsDebug;
    /// <summary>
    /// When true, OnDrawGizmos draws the pet's forward ray and a line to the current target.
    /// </summary>
    public bool m_IsDrawGizmos;

    /// <summary>
    /// Set in Init from HomeProxy in the yard scene and from VisitFriendProxy otherwise. It
    /// supplies PathPointList for waypoints and ClickBoundPoints for click bounds.
    /// </summary>
    private ScenePointsMgr scenePointMgr;
    /// <summary>
    /// The destination last handed to m_TurnMgr, and the end point of the red gizmo line.
    /// </summary>
    private Vector3 m_CurrTarget;
    private PetMoveMgr.MoveType m_CurrMoveType;
    private Transform m_Host;
    /// <summary>
    /// Init looks up only one of hostYardPet and hostFriendPet, depending on the scene, and either
    /// can stay null if the component is absent.
    /// </summary>
    private YardPet hostYardPet;
    private FriendPet hostFriendPet;
    /// <summary>
    /// The numeric values have gaps and RunToCollectGuider is 0; the switches in this class match
    /// the members by name.
    /// </summary>
    public enum MoveType
    {//场景上的点， 好友那边要找到对应的点
        RunToCollectGuider,         // 指引器时， pet出来跑到点
        ClickedMove=2,              // 由用户点击触发的跑
        RunToRaisePet=3,            // 抚摸时跑
        LeaveCleanPoint=4,          // 正从收拾点离开
        WalkRandom=6,               // 随机去跑
        RunRandom=10,                // 随机跑
        RunToOwner=13,               // 靠近屏幕中心点
        RunToFindMe = 14,
        AwayOrCloseFriendHe=15,            // 当去找朋友的时候支开朋友或者靠近朋友（传参数过来判断）
    }

    /// <summary>
    /// The last waypoint chosen by GetARandomPoint, which the next random pick avoids while other
    /// candidates remain.
    /// </summary>
    private Transform m_LastRandomTarget;
    private TurnCharactorByAnim m_TurnMgr;
    /// <summary>
    /// The floor point of the latest accepted click, read when a ClickedMove builds its queue.
    /// </summary>
    private Vector3 m_ClickMovePoint;
    private PlayMakerFSM m_FSM;
    /// <summary>
    /// Filled by SetFriendHePos before an AwayOrCloseFriendHe move: a sick friend sends the pet to
    /// a point away from this position, otherwise it runs to the position itself.
    /// </summary>
    private Vector3 _friendHePos;
    private bool _isFriendHeSick;
    private HomeProxy _homeProxy;
    private VisitFriendProxy _visitFriendProxy;
    /// <summary>
    /// Screen point for GetOwnerPos's ray: horizontally centred and 112 pixels above the bottom
    /// edge. Its value is fixed when the component is created.
    /// </summary>
    private Vector3 m_ScreenPosForOwner = new Vector3(Screen.width*0.5f, 112f, 0);
    /// <summary>
    /// Fetches the host's PlayMakerFSM lazily and caches it. If there is none, the value stays null
    /// and the lookup repeats on the next access, which needs m_Host from Init.
    /// </summary>
    private PlayMakerFSM FSM
    {
        get
        {
            if (m_FSM == null)
            {
                m_FSM = m_Host.GetComponent<PlayMakerFSM>();
            }
            return m_FSM;
        }

        set { m_FSM = value; }
    }

    /// <summary>
    /// Returns the PetMoveMgr on the transform's object, adding one if absent. A null transform
    /// gives null.
    /// </summary>
    public static PetMoveMgr Set(Transform tf)
    {
        if (tf == null || tf.gameObject == null)
        {
            return null;
        }
        return Set(tf.gameObject);
    }

    /// <summary>
    /// GetComponent runs before AddComponent, so repeated calls reuse the existing component.
    /// </summary>
    public static PetMoveMgr Set(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        var script = go.GetComponent<PetMoveMgr>();
        if (script == null)
        {
            script = go.AddComponent<PetMoveMgr>();
        }
        return script;
    }


    /// <summary>
    /// Init runs before the handlers are registered, so m_Host and m_TurnMgr exist by the time a
    /// click or stop event arrives.
    /// </summary>
    protected override void GameAwake()
    {
        Init();
        facade.AddEvent(Event_Enum.Pet_ClickMove.ToString(), EventClickMove);
        facade.AddEvent(Event_Enum.Pet_StopPetMove.ToString(), EventStopPetMove);
    }

    protected override void GameStart()
    {
    }

    /// <summary>
    /// The only call to m_TurnMgr.toUpdate in this class, made once per frame.
    /// </summary>
    protected override void GameUpdate()
    {
        UpdateTurnMgr();
    }

    /// <summary>
    /// Removes the same two handlers that GameAwake added, so a destroyed pet stops receiving click
    /// and stop events.
    /// </summary>
    protected override void GameOnDestroy()
    {
        facade.RemoveEvent(Event_Enum.Pet_ClickMove.ToString(), EventClickMove);
        facade.RemoveEvent(Event_Enum.Pet_StopPetMove.ToString(), EventStopPetMove);
    }

    /// <summary>
    /// 计算点2和坐标系z轴方向形成的角度。
    /// </summary>
    /// <returns></returns>
    public float JudgeInteractionPos()
    {
        // Needs at least three path points. Both positions are flattened to y = 0, the direction
        // runs from point 2 to the pet, and the result is its yaw in degrees in [0, 360); for
        // example, a pet directly on +x of the point gives (1,0,0), and Atan2(1,0) gives 90.
        var target = scenePointMgr.PathPointList[2].position;
        target.y = 0;
        var selfPos = m_Host.position;
        selfPos.y = 0;
        var dir = selfPos - target;
        dir = dir.normalized;

        var p1 = RelativePos2Rot(dir);

        return p1.y;
    }

    /// <summary>
    /// 绕y轴旋转小狗。
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    private Vector3 RelativePos2Rot(Vector3 v)
    {
        var tmp = Vector3.zero;
        // Atan2(x, z) measures the angle from +z toward +x in the range -180..180, and (360 + a) %
        // 360 maps it into [0, 360); for example, (-1,0,0) gives -90 and then 270.
        tmp.y = UnityEngine.Mathf.Rad2Deg * Mathf.Atan2(v.x, v.z);
        tmp.y = (360 + tmp.y) % 360;
        return tmp;
    }

    /// <summary>
    /// Only stores the values; they take effect when the next AwayOrCloseFriendHe move builds its
    /// queue.
    /// </summary>
    public void SetFriendHePos(Vector3 pos, bool isSick)
    {
        _isFriendHeSick = isSick;
        _friendHePos = pos;
    }

    /// <summary>
    /// For every type except ClickedMove, the selection floor effect is hidden at once. A clicked
    /// move keeps it until ReachedCallBackFunc hides it on arrival.
    /// </summary>
    private void DoMove(PetMoveMgr.MoveType moveType = PetMoveMgr.MoveType.RunRandom)
    {
        StartCoroutine("IEDoMove", moveType);
        if (moveType != PetMoveMgr.MoveType.ClickedMove)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), new object[] { SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, false })); // 移动完毕后关闭效果
        }
    }

    /// <summary>
    /// 外部设置目的地，需要配合FSM来切换动作
    /// </summary>
    private IEnumerator IEDoMove(PetMoveMgr.MoveType moveType = PetMoveMgr.MoveType.RunRandom)
    {
        // Without m_TurnMgr the move is dropped silently. The walkMode set here is overwritten by
        // every named case in SetDoMoveWithMoveType.
        if (m_TurnMgr == null) { yield break; }
        m_TurnMgr.walkMode = true;
        m_CurrMoveType = moveType;
        SetDoMoveWithMoveType();
        StartCoroutine("StartPoint2Point");
    }

    /// <summary>
    /// Waypoints still to visit, taken from the front by StartPoint2Point. Each case of
    /// SetDoMoveWithMoveType clears it and queues exactly one point.
    /// </summary>
    private List<Vector3> m_ListQue = new List<Vector3>();
    /// <summary>
    /// Overwritten by GetOwnerPos before each RunToRaisePet, RunToOwner or RunToFindMe move.
    /// </summary>
    private Vector3 m_OwnerPoint = new Vector3(0.22846f, 0, -2.5769f);
    /// <summary>
    /// Reused by GetARandomPoint, which clears and refills it with every path index on each call.
    /// </summary>
    private readonly List<int> m_tmpForRandom = new List<int>();
    /// <summary>
    /// Chooses the single destination for m_CurrMoveType and sets walkMode. Only WalkRandom walks;
    /// every other named type sets walkMode to false.
    /// </summary>
    private void SetDoMoveWithMoveType()
    {
        switch (m_CurrMoveType)
        {
            case PetMoveMgr.MoveType.RunRandom:
                m_TurnMgr.walkMode = false;
                m_ListQue.Clear();
                m_ListQue.Add(GetARandomPoint());
                break;

            case PetMoveMgr.MoveType.AwayOrCloseFriendHe:
                m_TurnMgr.walkMode = false;
                m_ListQue.Clear();
                if (_isFriendHeSick)
                {
                    m_ListQue.Add(GetAPointAwayFriendHe());
                }
                else
                {
                    m_ListQue.Add(GetPosWithHostY(_friendHePos));
                }
                break;

            case PetMoveMgr.MoveType.WalkRandom:
                m_TurnMgr.walkMode = true;
                m_ListQue.Clear();
                m_ListQue.Add(GetARandomPoint());
                break;

            case PetMoveMgr.MoveType.LeaveCleanPoint:
                m_TurnMgr.walkMode = false;
                m_ListQue.Clear();
                // Random.Range with int arguments excludes the upper bound, so path point 1 or 2
                // is chosen with equal chance. A missing index falls back to the pet's own
                // position in GetPointByIndex.
                m_ListQue.Add(GetPointByIndex(Random.Range(0, 2) == 0 ? 1 : 2));
                break;
            case PetMoveMgr.MoveType.RunToRaisePet:
            case PetMoveMgr.MoveType.RunToOwner:
            case PetMoveMgr.MoveType.RunToFindMe:
                // Must run before the point is queued, since it refreshes m_OwnerPoint from a
                // camera raycast.
                GetOwnerPos();
                m_ListQue.Clear();
                m_ListQue.Add(m_OwnerPoint);
                m_TurnMgr.walkMode = false;
                break;
            case PetMoveMgr.MoveType.ClickedMove:
                m_ListQue.Clear();
                m_ListQue.Add(GetPosWithHostY(m_ClickMovePoint));
                m_TurnMgr.walkMode = false;
                break;
            case PetMoveMgr.MoveType.RunToCollectGuider:
                m_ListQue.Clear();
                // The target comes from the collect guider's static position, flattened to the
                // pet's height.
                m_ListQue.Add(GetPosWithHostY(UI_CollectGuiderProxy.CurPetTarPos));
                m_TurnMgr.walkMode = false;
                break;
        }
    }

    private IEnumerator StartPoint2Point()
    {
        // The queue is read only after this end-of-frame wait, so changes made to it later in the
        // same frame still count.
        yield return new WaitForEndOfFrame();
        if (m_ListQue == null || m_ListQue.Count <= 0)
        {
            yield break;
        }

        m_CurrTarget = m_ListQue[0];
        m_ListQue.RemoveAt(0);
        // Vector3.Equals compares exactly, so only a target at exactly (0,0,0) is shifted to
        // (0.01,0,0); for example, (0,0.001,0) is left as it is.
        if (m_CurrTarget.Equals(Vector3.zero))
        {
            m_CurrTarget.x += 0.01f;
        }
        switch (m_CurrMoveType)
        {
            case MoveType.RunToRaisePet:
            case MoveType.RunToOwner:
            case MoveType.RunToFindMe:
                // Only the final leg also gets an end facing, toward the camera from m_OwnerPoint.
                // With the one-point queues built in SetDoMoveWithMoveType, the count is 0 here
                // after the RemoveAt.
                if (m_ListQue.Count == 0)
                {
                    var dir = GetPosWithHostY(GetMainCamera().transform.position) - m_OwnerPoint;   // dir为宠物站起来的时候鼻子的朝向
                    dir = dir.normalized;
                    m_TurnMgr.SetTarget(m_CurrTarget, dir, ReachedCallBackFunc, true);   // 如果是当最后一步的时候，据屏幕中心为最近了，那么就要转到正对屏幕中心
                }
                else
                {
                    m_TurnMgr.SetTarget(m_CurrTarget, ReachedCallBackFunc, false, false, TowardDirection.Forward);   // 如果还在路点巡游当中，就不用转头了
                }
                break;
            case MoveType.ClickedMove:  // 由点击移动
                m_TurnMgr.SetTarget(m_CurrTarget, ReachedCallBackFunc, false, false, TowardDirection.Forward);   // 如果还在路点巡游当中，就不用转头了
                break;
            case PetMoveMgr.MoveType.RunToCollectGuider:  // 寻物向导
                // The collect guider supplies both the destination and the rotation passed with
                // it.
                m_TurnMgr.SetTarget(m_CurrTarget, UI_CollectGuiderProxy.CurPetTarRot, ReachedCallBackFunc, true);
                break;
            default:
                m_TurnMgr.SetTarget(m_CurrTarget, ReachedCallBackFunc, false, false, TowardDirection.Forward);
                break;
        }
    }

    /// <summary>
    /// Called by m_TurnMgr on arrival. With points left it starts the next leg; otherwise it hides
    /// the click effect for clicked moves and sends the FSM event for the move type. PostToFsm runs
    /// in both branches, so MoveFinished is also set between legs.
    /// </summary>
    private void ReachedCallBackFunc()
    {
        if (m_ListQue != null && m_ListQue.Count > 0)   // 还有下个地点要走
        {
            StartCoroutine("StartPoint2Point");
        }
        else
        {
            if (m_CurrMoveType == PetMoveMgr.MoveType.ClickedMove)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), new object[] { SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, false })); // 移动完毕后关闭效果
            }

            if (FSM != null)
            {
                // RunRandom, WalkRandom, LeaveCleanPoint and ClickedMove send no event here; the
                // FSM learns that they ended only through MoveFinished.
                switch (m_CurrMoveType)
            {
                case PetMoveMgr.MoveType.RunToOwner:
                     { 
                        FSM.SendEvent("REACHED_OWNER");
                        break;
                    }
                case PetMoveMgr.MoveType.RunToRaisePet:
                     {
                         FSM.SendEvent("REACHED_RAISE_PET");
                         break;
                     }

                case MoveType.RunToCollectGuider:
                    {
                        FSM.SendEvent("COLLECT_REACHED");
                        facade.DispatchEvent(new GameEvent(Event_Enum.CollectGuider_ReachedTar.ToString(), null));
                        break;
                    }
                case MoveType.RunToFindMe:
                    {
                        FSM.SendEvent("REACHED_FIND_ME");
                        break;
                    }
                case MoveType.AwayOrCloseFriendHe:
                    {
                        // The static flag is raised only when the friend was sick. |= never clears
                        // it, so approaching a healthy friend leaves an earlier true in place.
                        UI_FriendSubProxy.FriendHeFindMeReached |= _isFriendHeSick;
                        break;
                    }
            }
            }
        }

        PostToFsm();
    }

    /// <summary>
    /// Write-only: assigning a MoveType starts a move at once through DoMove.
    /// </summary>
    public MoveType SetMove
    {
        set { DoMove(value); }
    }

    /// <summary>
    /// Write-only: assigning either true or false stops m_TurnMgr.
    /// </summary>
    public bool StopTurnMgr
    {
        set
        {
            if (m_TurnMgr != null)
            {
                m_TurnMgr.Stop();
            }
        }
    }

    /// <summary>
    /// Sets the FSM bool MoveFinished. The FSM must define that variable, because the lookup result
    /// is used without a null check.
    /// </summary>
    private void PostToFsm()
    {
        if (FSM == null) { return; }
        FSM.FsmVariables.GetFsmBool("MoveFinished").Value = true;
    }

    /// <summary>
    /// Stops the turn manager but leaves m_ListQue unchanged.
    /// </summary>
    private bool EventStopPetMove(object[] args)
    {
        StopTurnMgr = true;
        return true;
    }

    /// <summary>
    /// Fetched from the facade on first use and then cached; Init reads it only in the yard scene.
    /// </summary>
    private HomeProxy THomeProxy
    {
        get
        {
            if (_homeProxy == null)
            {
                _homeProxy = (HomeProxy)facade.GetProxy(HomeCommand.NAME);
            }

            return _homeProxy;
        }
    }

    private VisitFriendProxy TVisitFriendProxy
    {
        get
        {
            if (_visitFriendProxy == null)
            {
                _visitFriendProxy = (VisitFriendProxy)facade.GetProxy(VisitFriendCommand.NAME);
            }

            return _visitFriendProxy;
        }
    }

    /// <summary>
    /// Sets the host and the per-scene pet component and point source, then creates m_TurnMgr with
    /// a 0.1 minimum distance in a stopped state.
    /// </summary>
    private void Init()
    {
        m_Host = transform;
        if (CommonDataMgr.IsCurSceneYard())
        {
            hostYardPet = m_Host.GetComponent<YardPet>();
            scenePointMgr = THomeProxy.GetScenePointsMgr;
        }
        else
        {
            hostFriendPet = m_Host.GetComponent<FriendPet>();
            scenePointMgr = TVisitFriendProxy.GetScenePointsMgr;
        }

        m_TurnMgr = new TurnCharactorByAnim();
        m_TurnMgr.initData(m_Host);
        m_TurnMgr.walkMode = true;
        m_TurnMgr.SetMinDis(0.1f);
        m_TurnMgr.Stop();
    }

    private void UpdateTurnMgr()
    {
        if (m_TurnMgr == null) { return; }
        m_TurnMgr.toUpdate();
    }

    private void UpdateDebugCtr()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            DoMove(PetMoveMgr.MoveType.WalkRandom);
        }
    }

    private void SetListQue(List<int> idx, int circles = 1)
    {
        if (circles < 1) { circles = 1; }
        m_ListQue.Clear();
        for (int j = 0; j < circles; j++)
        {
            for (int i = 0, count = idx.Count; i < count; i++)
            {
                if (idx[i] < 0 || idx[i] >= scenePointMgr.PathPointList.Count)
                {
                    continue;
                }
                m_ListQue.Add(scenePointMgr.PathPointList[idx[i]].position);
            }
        }
    }

    /// <summary>
    /// 计算距离(与重力的Y轴无关)
    /// </summary>
    /// <param name="go">要投影的物体</param>
    /// <returns></returns>
    private float CalDisToHost(Transform go)
    {
        // A null transform gives 0, which GetARandomPoint counts as closer than MOVE_MIN_DIS.
        if (go == null) { return 0f; }
        return CalDisToHost(go.transform.position);
    }

    /// <summary>
    /// 计算距离(与重力的Y轴无关)
    /// </summary>
    /// <param name="v">要投影的位置</param>
    /// <returns></returns>
    private float CalDisToHost(Vector3 v)
    {
        // Copies the pet's height into v so only horizontal distance counts; for example, a pet at
        // (0,5,0) and v = (3,0,4) give 5.
        v.y = m_Host.position.y;
        return (m_Host.position - v).magnitude;
    }
    /// <summary>
    /// 返回位置，高度和自己一样
    /// </summary>
    /// <param name="tf"></param>
    /// <returns></returns>
    private Vector3 GetPosWithHostY(Transform tf)
    {
        // A null transform returns the pet's own position.
        Vector3 v = m_Host.position;

        if (tf == null) { return v; }

        v = GetPosWithHostY(tf.position);
        return v;
    }
    /// <summary>
    /// 返回位置，高度和自己一样
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    private Vector3 GetPosWithHostY(Vector3 v)
    {
        if (m_Host != null)
        {
            v.y = m_Host.position.y;
        }
        return v;
    }

    /// <summary>
    /// Draws path indices without replacement until a point differs from the last pick and lies 2
    /// to 8 units away horizontally. If the pool runs out, the last point drawn is used even if it
    /// fails these tests. With fewer than two points it returns the pet's own position and leaves
    /// m_LastRandomTarget unchanged. For example, with five points a first draw 9 units away is
    /// rejected and the next is drawn from the remaining four.
    /// </summary>
    private Vector3 GetARandomPoint()
    {
        m_tmpForRandom.Clear();
        for (int i = 0, count = scenePointMgr.PathPointList.Count; i < count; i++)
        {
            m_tmpForRandom.Add(i);
        }

        var tarPos = m_Host.position;
        int randomIdx = 0;
        int target = 0;
        double disToHost = 0.0f;
        if (scenePointMgr.PathPointList != null && scenePointMgr.PathPointList.Count > 1)
        {
            randomIdx = UnityEngine.Random.Range(0, m_tmpForRandom.Count);
            target = m_tmpForRandom[randomIdx];
            m_tmpForRandom.RemoveAt(randomIdx);
            Transform tarTf = scenePointMgr.PathPointList[target];
            disToHost = CalDisToHost(tarTf);

            while (m_tmpForRandom.Count > 0 && (tarTf == m_LastRandomTarget || disToHost > MOVE_MAX_DIS || disToHost < MOVE_MIN_DIS))   // 新的随机路点和上次路点一样或者距离不在范围内
            {
                randomIdx = UnityEngine.Random.Range(0, m_tmpForRandom.Count);
                target = m_tmpForRandom[randomIdx];
                m_tmpForRandom.RemoveAt(randomIdx);
                tarTf = scenePointMgr.PathPointList[target];
                disToHost = CalDisToHost(tarTf);
            }
            m_LastRandomTarget = tarTf;
            tarPos = GetPosWithHostY(tarTf.position);
        }
        return tarPos;
    }

    /// <summary>
    /// Calls GetARandomPoint up to PathPointList.Count + 1 times and returns the first point more
    /// than 2 units from the friend; both are at the pet's height, so the distance is horizontal.
    /// If none qualifies, it returns the last point tried, and each try also updates
    /// m_LastRandomTarget.
    /// </summary>
    private Vector3 GetAPointAwayFriendHe()
    {
        _friendHePos.y = m_Host.position.y;
        Vector3 randomPos = m_Host.position;
        for (int i = 0, count = scenePointMgr.PathPointList.Count; i <= count; i++)
        {
            randomPos = GetARandomPoint();
            var dis = (randomPos - _friendHePos).magnitude;
            if (dis > 2.0f)
            {
                break;
            }
        }

        return randomPos;
    }

    /// <summary>
    /// A null list or an out-of-range index leaves the result at the pet's current position.
    /// </summary>
    private Vector3 GetPointByIndex(int idx)
    {
        Vector3 point = m_Host.position;
        if (scenePointMgr.PathPointList != null)
        {
            if (idx >= 0 && idx < scenePointMgr.PathPointList.Count)
            {
                point = GetPosWithHostY(scenePointMgr.PathPointList[idx].position);
            }
        }
        return point;
    }

    /// <summary>
    /// 判断点击的坐标是否太近(目标点<=0.5f),使用的距离
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    private bool IsPointTooClose(Vector3 pos)
    {
        // Squared distance compared with 0.25, which means a full 3D distance of at most 0.5.
        if ((m_Host.position - pos).sqrMagnitude <= 0.25)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fewer than three bound points cannot enclose an area, so every click then counts as out of
    /// bounds.
    /// </summary>
    private bool IsPointInBounds(Vector3 pos)
    {
        if (scenePointMgr.ClickBoundPoints == null || scenePointMgr.ClickBoundPoints.Count < 3)
        {
            return false;
        }

        return FSMHelper.Contains(scenePointMgr.ClickBoundPoints.ToArray(), pos);
    }

    /// <summary>
    /// Prefers the HomeScene pet camera and falls back to Camera.main.
    /// </summary>
    private Camera GetMainCamera()
    {
        if (HomeScene.PetCameraScript != null)
        {
            return HomeScene.PetCameraScript;
        }
        return Camera.main;
    }

    /// <summary>
    /// Casts a ray up to 100 units through m_ScreenPosForOwner. On a hit, m_OwnerPoint becomes the
    /// hit point at the pet's height; otherwise it stays at the pet's own position.
    /// </summary>
    void GetOwnerPos()
    {
        m_OwnerPoint = m_Host.position;
        if(GetMainCamera() != null)
        {
            Ray ray = GetMainCamera().ScreenPointToRay(m_ScreenPosForOwner);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 100))
            {
                m_OwnerPoint = hitInfo.point;
                m_OwnerPoint.y = m_Host.position.y;
            }
        }
    }

    private bool EventClickMove(object[] args)
    {
        // 为了多个宠物的时候，不互相影响，所以要判断数据所指的是哪个宠物
        if (args == null || args.Length != 2) { return true; }
        // Expects args as [int pet data, Vector3 floor point]. Without an FSM the pet's data and
        // state cannot be checked, so the click is ignored; the handler always returns true.
        if (FSM == null) { return true; }
        var petData = FSM.FsmVariables.GetFsmInt("PetData");
        var curPetData = (int)args[0];
        if (petData == null || petData.Value != curPetData)  // 不是和FMS的数据关联的话，就不该当前炫动
        {
            return true;
        }
        // Clicks are handled only in the five listed AI states; in any other state they are
        // ignored with no feedback.
        PetEnum.AIState aiState = (PetEnum.AIState)FSM.FsmVariables.GetFsmInt("AIState").Value;
        switch (aiState)
        {
            case PetEnum.AIState.Rest:
            case PetEnum.AIState.ClickedMove:
            case PetEnum.AIState.Move:
            case PetEnum.AIState.None:
            case PetEnum.AIState.FindMeRest:
                {
                    var posClickedOnFloor = (Vector3)args[1];
                    // An out-of-bounds click and a click within 0.5 of the pet both go to
                    // HandleClickOutBounds.
                    if (!IsPointInBounds(posClickedOnFloor))
                    {
                        HandleClickOutBounds(aiState, posClickedOnFloor);
                        break;
                    }
                    if (IsPointTooClose(posClickedOnFloor))
                    {
                        HandleClickOutBounds(aiState, posClickedOnFloor);
                    }
                    else
                    {
                        // An accepted click does not move the pet itself: it stores the target,
                        // turns the pet's look toward it and sends OUT_TO_CLICKED_MOVE.
                        // m_ClickMovePoint is used once a ClickedMove is started through SetMove.
                        m_ClickMovePoint = posClickedOnFloor;
                        if (hostYardPet != null)
                        {
                            hostYardPet.SetLookAtPosTarget = posClickedOnFloor;
                        }
                        else if (hostFriendPet != null)
                        {
                            hostFriendPet.SetLookAtPosTarget = posClickedOnFloor;
                        }
                        if (FSM != null)
                        {
                            FSM.SendEvent("OUT_TO_CLICKED_MOVE");
                        }
                        // Shows the selection effect at the target; for a ClickedMove it stays
                        // until arrival.
                        facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), new object[] { SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, true, m_ClickMovePoint })); 
                    }
                    break;
                }
        }

        return true;
    }

    /// <summary>
    /// Always shows the refusal floor effect. While the pet is in Move or ClickedMove nothing more
    /// happens; otherwise the pet looks at the click and a refusal action is sent with the pet type
    /// of the current scene.
    /// </summary>
    private void HandleClickOutBounds(PetEnum.AIState aiState, Vector3 clickPos)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), new object[] { SceneClickAndEffectProxy.ClickFloorEffectType.NotXuanZhong, true, clickPos })); // 显示超范围无法炫动特效
        if (aiState != PetEnum.AIState.Move && aiState != PetEnum.AIState.ClickedMove)
        {
            if (hostYardPet != null)
            {
                hostYardPet.SetLookAtPosTarget = clickPos;
                facade.DispatchEvent(new GameEvent(Event_Enum.Home_ClickRefuseAction.ToString(), new System.Object[] { PetEnum.PetType.HomePet, PetEnum.RefuseAction.ClickMoveOutBounds }));
            }
            else if(hostFriendPet != null)
            {
                hostFriendPet.SetLookAtPosTarget = clickPos;
                facade.DispatchEvent(new GameEvent(Event_Enum.Home_ClickRefuseAction.ToString(), new System.Object[] { PetEnum.PetType.FriendMy, PetEnum.RefuseAction.ClickMoveOutBounds }));
            }
         }
    }

    /// <summary>
    /// Gated by m_IsDrawGizmos: draws a yellow forward ray 2 units long, then the red line from
    /// DrawPoint2Point.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!m_IsDrawGizmos) { return; }
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(this.transform.position, transform.forward * 2);
        DrawPoint2Point();
    }

    private void DrawPoint2Point()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(this.transform.position, m_CurrTarget);
    }


}
