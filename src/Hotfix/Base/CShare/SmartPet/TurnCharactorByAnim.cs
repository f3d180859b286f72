/*
 * Moves a host Transform toward a target one step per toUpdate call. Each step turns the host at a
 * capped rate, moves it at walk or run speed without passing the target, and feeds Forward and
 * Turn to the child Animator. Call initData first. Both SetTarget overloads start a move through
 * Begin. On arrival, an optional end turn runs, then Stop clears the state, then the callback
 * fires.
 */
using System;
using UnityEngine;

/// <summary>
/// 移动时身体的朝向
/// </summary>
public enum TowardDirection
{
    Forward,
}

/// <summary>
/// 让宠物边转身边走(跑)向目标点: 每帧 toUpdate, 到达后可转到指定朝向, 然后回调;
/// 动画参数 Forward (走 0.5, 跑 1) 和 Turn 随移动设置
/// </summary>
public class TurnCharactorByAnim
{
    /// <summary>
    /// Speeds are in units per second and the turn rate is in degrees per second, because each is
    /// scaled by Time.deltaTime.
    /// </summary>
    private const float WALK_SPEED = 1f;
    private const float RUN_SPEED = 2.5f;
    private const float TURN_SPEED = 360f;

    //走 (否则跑)
    public bool walkMode = true;

    private Transform m_Host;
    private Animator m_Animator;
    private float m_MinDis = 0.1f;

    private bool m_Moving;
    /// <summary>
    /// Set once the host is within m_MinDis. It stays set, so drift during the end turn does not
    /// restart walking.
    /// </summary>
    private bool m_Arrived;
    private Vector3 m_Target;
    private Action m_Reached;
    private bool m_TurnAtEnd;
    private Quaternion m_EndRot;

    public void initData(Transform host)
    {
        m_Host = host;
        m_Animator = host.GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// 离目标小于此距离即算到达
    /// </summary>
    public void SetMinDis(float dis)
    {
        m_MinDis = dis;
    }

    /// <summary>
    /// 走到 target 后转向 face (单位向量为朝向方向, 否则为欧拉角), 再回调 reached
    /// </summary>
    public void SetTarget(Vector3 target, Vector3 face, Action reached, bool turnAtEnd)
    {
        // A vector with length up to about 1 is read as a facing direction, flattened to the XZ
        // plane. A longer one is read as Euler angles. For example, (0,0,1) faces +Z, while
        // (0,90,0) has sqrMagnitude 8100 and becomes a 90° yaw.
        Quaternion rot = face.sqrMagnitude <= 1.0001f ? Quaternion.LookRotation(new Vector3(face.x, 0f, face.z)) : Quaternion.Euler(face);
        Begin(target, reached, turnAtEnd, rot);
    }

    /// <summary>
    /// 面朝前进方向走到 target 后回调 reached; turnAtEnd 时到达后转回出发时的朝向
    /// </summary>
    public void SetTarget(Vector3 target, Action reached, bool turnAtEnd, bool turnFirst, TowardDirection toward)
    {
        if (m_Host == null)
        {
            return;
        }
        // The start rotation is captured before any turnFirst snap, so with turnAtEnd the host
        // turns back to how it faced before the call.
        Quaternion startRot = m_Host.rotation;
        if (turnFirst)
        {
            Vector3 dir = target - m_Host.position;
            dir.y = 0f;
            if (dir.sqrMagnitude > 1e-6f)
            {
                m_Host.rotation = Quaternion.LookRotation(dir);
            }
        }
        Begin(target, reached, turnAtEnd, startRot);
    }

    public void Stop()
    {
        m_Moving = false;
        m_Arrived = false;
        m_Reached = null;
        SetAnim(0f, 0f);
    }

    public void toUpdate()
    {
        if (!m_Moving || m_Host == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        Vector3 pos = m_Host.position;
        Vector3 dir = m_Target - pos;
        dir.y = 0f;
        float dis = dir.magnitude;

        if (!m_Arrived && dis > m_MinDis)
        {
            Quaternion look = Quaternion.LookRotation(dir);
            float turn = TurnTo(look, dt);
            float speed = walkMode ? WALK_SPEED : RUN_SPEED;
            // The step is clamped to the remaining distance so the host never passes the target.
            // For example, speed 1, dt 0.5 and dis 0.3 gives a step of 0.3.
            float step = Mathf.Min(speed * dt, dis);
            m_Host.position = pos + dir / dis * step;
            SetAnim(walkMode ? 0.5f : 1f, turn);
            return;
        }

        m_Arrived = true;
        // TurnTo returns nonzero while it still had to rotate. The callback waits until a frame
        // finds the rotation already equal to m_EndRot.
        if (m_TurnAtEnd && TurnTo(m_EndRot, dt) != 0f)
        {
            SetAnim(0f, 0f);
            return;
        }

        // The callback is copied before Stop clears m_Reached, so the callback itself can start a
        // new target safely.
        Action reached = m_Reached;
        Stop();
        if (reached != null)
        {
            reached();
        }
    }

    private void Begin(Vector3 target, Action reached, bool turnAtEnd, Quaternion endRot)
    {
        m_Target = target;
        m_Reached = reached;
        m_TurnAtEnd = turnAtEnd;
        m_EndRot = endRot;
        m_Arrived = false;
        m_Moving = true;
    }

    /// <summary>
    /// 向 rot 转一帧, 返回剩余的转向 (-1 向左, 1 向右, 0 已转到)
    /// </summary>
    private float TurnTo(Quaternion rot, float dt)
    {
        Quaternion cur = m_Host.rotation;
        if (cur == rot)
        {
            return 0f;
        }
        // In Unity's left-handed axes a positive value means the target facing lies to the right.
        // Mathf.Sign returns 1 for zero, so a target directly ahead or behind reports a right
        // turn.
        float side = Vector3.Dot(Vector3.Cross(cur * Vector3.forward, rot * Vector3.forward), Vector3.up);
        m_Host.rotation = Quaternion.RotateTowards(cur, rot, TURN_SPEED * dt);
        return Mathf.Sign(side);
    }

    private void SetAnim(float forward, float turn)
    {
        if (m_Animator != null)
        {
            m_Animator.SetFloat("Forward", forward);
            m_Animator.SetFloat("Turn", turn);
        }
    }
}
