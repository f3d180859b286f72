/*
 * Controls one pet in the walk-pet scene. Animator parameters drive standing, walking, turning and
 * one-shot actions, while iTween tweens move and rotate the pet under a given parent. The flags
 * _moveOK, _turnOK and _changePosOK report whether that work is finished; ChangePos clears
 * _changePosOK, and a coroutine sets it again only after both the move and the turn are done.
 * SetInitFlag must be called before ChangePos or the player-info handler, because both read
 * _createInfo. For the local player's pet, a nickname change is copied into the create info and a
 * name refresh is dispatched.
 */
using melbeVo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WalkPetPet : ClientPet
{
    /// <summary>
    /// GetRotateByDir maps each value to a local y rotation: Right 0, Left 180, Owner 90.
    /// </summary>
    public enum PetDir
    {
        Left,
        Right,
        Owner
    }

    public enum PetPos
    {
        None = -1,
        Main = 0,
        Sub0 = 1,
        Sub1 = 2,
        Meet0 = 3,
        Meet1 = 4
    }

    public WalkPetProxy.PetCreateInfo _createInfo;
    private WalkPetProxy _walkPetProxy;

    /// <summary>
    /// Each flag is true when its work is idle or finished, so waiters continue at once.
    /// </summary>
    public bool _moveOK = true, _turnOK = true, _changePosOK = true;
    /// <summary>
    /// Starting at Owner means Turn(Owner) does nothing until the direction changes.
    /// </summary>
    private PetDir _dir = PetDir.Owner;

    public WalkPetPet()
    {
    }

    private WalkPetProxy TWalkPetProxy
    {
        get
        {
            if(_walkPetProxy == null)
            {
                _walkPetProxy = (WalkPetProxy)facade.GetProxy(WalkPetCommand.NAME);
            }
            return _walkPetProxy;
        }
    }

    public static Vector3 GetRotateByDir(PetDir dir)
    {
        switch(dir)
        {
            case PetDir.Right:
                return Vector3.zero;
            case PetDir.Left:
                return new Vector3(0, 180, 0);
            case PetDir.Owner:
                return new Vector3(0, 90, 0);
            default:
                return Vector3.zero;
        }
    }

    private bool EventRefreshPlayerInfo(object[] args)
    {
        // Only the pet whose mate is the local player reacts to player-info changes.
        if(_createInfo.mate.id != GameProxy.m_PlayerInfo.playervo.id)
        {
            return true;
        }
        if(args == null || args.Length != 1)
        {
            return true;
        }
        // args[0] must be a List<Enum_PlayerInfoChange>; only the nickname change does anything.
        List<Enum_PlayerInfoChange> changeList = (List<Enum_PlayerInfoChange>)args[0];
        if(changeList == null || changeList.Count <= 0)
        {
            return true;
        }
        foreach(Enum_PlayerInfoChange item in changeList)
        {
            switch(item)
            {
                case Enum_PlayerInfoChange.PlayerNickName:
                    _createInfo.mate.name = GameProxy.m_PlayerInfo.playervo.nickname;
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), new object[] { true, UI_WalkPetProxy.NameType.JustMy }));
                    break;
                default:
                    break;
            }
        }
        return true;
    }

    protected override void GameAwake()
    {
        base.GameAwake();
        // Root motion is turned off so that only the tweens move the transform, not the
        // animations.
        if(GetAnimator != null)
        {
            GetAnimator.applyRootMotion = false;
        }
        Stand();
    }

    protected override void GameStart()
    {
        base.GameStart();
        facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
    }

    protected override void GameUpdate()
    {
        base.GameUpdate();
    }

    protected override void GameOnDestroy()
    {
        base.GameOnDestroy();
        facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
    }

    public void SetInitFlag(PetDir dir, WalkPetProxy.PetCreateInfo info)
    {
        _dir = dir;
        _createInfo = info;
    }

    public void Stand()
    {
        if(GetAnimator != null)
        {
            // ActID 50 is the same value IE_DoAct uses before and after an action.
            GetAnimator.SetInteger("ActID", 50);
            GetAnimator.SetFloat("Turn", 0);
            GetAnimator.SetFloat("Forward", 0);
        }
    }

    public void DoAct(int actID)
    {
        // An action id of 0 is ignored.
        if(actID == 0)
        {
            return;
        }
        // Stopping by name ends an earlier action sequence, because coroutines started with a
        // string can be stopped by that string.
        StopCoroutine("IE_DoAct");
        StartCoroutine("IE_DoAct", actID);
    }

    IEnumerator IE_DoAct(int actID)
    {
        // Setting 50 and waiting one frame before the real id lets the animator see a change even
        // when the same action repeats.
        GetAnimator.SetInteger(PetEnum.ActIDHash, 50);
        yield return new WaitForEndOfFrame();
        GetAnimator.SetInteger(PetEnum.ActIDHash, actID);

        // The loop has two phases. It waits until the action layer leaves MoveTree, which means
        // the action started, and then sets ActID back to 50. It then waits until the layer
        // returns to MoveTree.
        bool waitedState = false;
        while(true)
        {
            yield return new WaitForEndOfFrame();
            AnimatorStateInfo stateInfo = GetAnimator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
            if(waitedState)
            {
                //waite goto stand state.
                if(stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                {
                    break;
                }
            }
            else
            {
                //actId goto action state.
                if(!stateInfo.IsName(PetEnum.ActState.MoveTree.ToString()))
                {
                    waitedState = true;
                    GetAnimator.SetInteger(PetEnum.ActIDHash, 50);
                }
            }
        }
    }

    public void Walk()
    {
        if(GetAnimator != null)
        {
            GetAnimator.SetInteger("ActID", 50);
            GetAnimator.SetFloat("Turn", 0);
            GetAnimator.SetFloat("Forward", 0.6f);
        }
    }

    public void ChangePos(PetPos pos, Transform root, float time = 0.5f, PetDir dir = PetDir.Right)
    {
        // The Unity null check also catches a destroyed object. The flag is still set so any
        // waiter is not left hanging.
        if(this == null || transform == null)
        {
            _changePosOK = true;
            return;
        }

        // If neither the slot nor the facing changes, there is nothing to animate.
        if(_createInfo.pos == pos && dir == _dir)
        {
            _changePosOK = true;
            return;
        }
        _changePosOK = false;
        // The pet is re-parented first and then tweened to local zero, so it ends at the root's
        // origin and starts from where it stands.
        transform.SetParent(root);
        Turn(dir, time);
        // A move tween runs only when the slot changes; otherwise the move counts as done.
        if(_createInfo.pos != pos)
        {
            Move(Vector3.zero, time);
        }
        else
        {
            _moveOK = true;
        }
        _createInfo.pos = pos;
        // The proxy records the new slot under the mate's id.
        TWalkPetProxy.SetPos(_createInfo.mate.id, _createInfo.pos);

        // The wait is restarted, so only the latest change sets _changePosOK.
        this.StopCoroutine("WaitChangePosOK");
        this.StartCoroutine("WaitChangePosOK");
    }

    IEnumerator WaitChangePosOK()
    {
        // Completes only when both the move and the turn report done, whichever order they finish
        // in.
        yield return new WaitUntil(() => true == _moveOK);
        yield return new WaitUntil(() => true == _turnOK);
        _changePosOK = true;
    }

    //turn.
    public void Turn(PetDir dir, float time = 0.5f)
    {
        // The same direction counts as an instant turn.
        if(dir == this._dir)
        {
            _turnOK = true;
            return;
        }
        this._dir = dir;
        _turnOK = false;

        // A negative time snaps the rotation with no tween.
        if(time < 0)
        {
            transform.localEulerAngles = GetRotateByDir(dir);
            _turnOK = true;
        }
        else
        {
            StopCoroutine("CoolDownTurn");
            StartCoroutine("CoolDownTurn", time);
            // Any running rotation tween is stopped before the new one starts.
            iTween.Stop(this.gameObject, "RotateTo");
            iTween.RotateTo(this.gameObject, iTween.Hash(
                "islocal", true,
                "rotation", GetRotateByDir(dir),
                "time", time,
                "easeType", iTween.EaseType.easeInOutSine,
                "looptype", iTween.LoopType.none,
                "oncomplete", "OnTurnComplete"));
        }
    }

    /// <summary>
    /// Holds the Turn parameter at ±1 (negative when turning Right) for 70% of the time, then
    /// decays it toward zero over the rest. For time 0.5 it holds for 0.35 s and decays over 0.15
    /// s.
    /// </summary>
    IEnumerator CoolDownTurn(float time)
    {
        float val = 1;
        float first = 0.7f;
        float fac = _dir == PetDir.Right ? -1 : 1;

        GetAnimator.SetFloat("Turn", val * fac);
        yield return new WaitForSeconds(time * first);
        time -= first * time;
        while(time > 0 && val > 0)
        {
            // Each frame removes val*dt/remaining, so with 0.15 s left and a 0.05 s frame, val
            // falls by one third.
            val -= val / (time / Time.deltaTime);
            time -= Time.deltaTime;
            if(val < 0)
            {
                val = 0;
            }
            GetAnimator.SetFloat("Turn", val * fac);
            yield return new WaitForEndOfFrame();
        }
        GetAnimator.SetFloat("Turn", 0);
    }

    /// <summary>
    /// Called by iTween as the rotation's oncomplete target.
    /// </summary>
    void OnTurnComplete()
    {
        GetAnimator.SetFloat("Turn", 0);

        _turnOK = true;
    }

    //move.
    public void Meet()
    {
        // Duration is MeetPetPosZ divided by 0.5, so a MeetPetPosZ of 1 gives a 2-second walk to
        // the local origin.
        float time =  WalkPetProxy.MeetPetPosZ / 0.5f;
        Move(Vector3.zero, time);
    }

    /// <summary>
    /// A negative time snaps to pos. Otherwise the walk animation plays during the tween, and
    /// OnMoveComplete stands the pet and sets _moveOK.
    /// </summary>
    void Move(Vector3 pos, float time = 1f)
    {
        _moveOK = false;

        if(time < 0)
        {
            transform.localPosition = pos;
            _moveOK = true;
        }
        else
        {
            Walk();
            iTween.Stop(this.gameObject, "MoveTo");
            iTween.MoveTo(this.gameObject, iTween.Hash(
                "islocal", true,
                "position", pos,
                "time", time,
                "easeType", iTween.EaseType.easeInOutSine,
                "looptype", iTween.LoopType.none,
                "oncomplete", "OnMoveComplete"));
        }
    }

    void OnMoveComplete()
    {
        Stand();
        _moveOK = true;
    }
}
