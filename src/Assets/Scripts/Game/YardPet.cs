/*
 * Drives the pet shown in the home yard: it reacts to facade events, animates its entry, points
 * its head at a chosen target and plays effects, sounds and outfit changes. GameAwake subscribes
 * every handler and GameOnDestroy removes the same set. GameStart loads the pet's PetVO, yard
 * config and audio manager, then either runs the scale bounce in IE_Born or adds the state machine
 * at once. The bounce path adds the machine when its last step ends. The PlayMaker machine added
 * in AddPetComs receives hide and sickness events and holds the PetData id that filters audio
 * requests. OnAnimatorIK blends the head look-at each IK pass from the current LookType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using proto;
using MsgPair = System.Collections.Generic.KeyValuePair<byte, object>;
using MsgHandle = System.Action<System.Collections.Generic.KeyValuePair<byte, object>>;
using HutongGames.PlayMaker;
using melbeVo;
using melbeVo.UI;
using melbeVo.Utils;

public class YardPet : ClientPet
{
    /// <summary>
    /// Per-limb footstep tracking: name is an animator float parameter, lastTime is when this limb
    /// last fired a step, lastVal is the previous sample, and lastDownTime is the last sample at
    /// which the curve was not falling.
    /// </summary>
    public class CheckData
    {
        public string name;
        public float lastTime;
        public float lastVal;
        public float lastDownTime;
    }

    /// <summary>
    /// Each value's ToString() is read as an animator float parameter name, so InitFootStep builds
    /// one CheckData per value, four in all.
    /// </summary>
    public enum NameType
    {
        RightHand,
        LeftHand,
        RightFoot,
        LeftFoot,
    }

    /// <summary>
    /// Built in GameStart from PetVO.YardConfigID; UpdateFootStep returns early while it is null.
    /// </summary>
    public PetYardConfig m_PetYardConfig;
    /// <summary>
    /// For LookType.Camera the target is moved this far down along the camera's up axis and this
    /// far ahead along its forward axis.
    /// </summary>
    public float m_LookCameraOffset = 0.74f;
    /// <summary>
    /// Limit compared against the absolute result of FSMHelper.CalVector3Angle between head forward
    /// and look direction; ignored when the boundary mode is Free.
    /// </summary>
    public float m_Angle = 50f;
    public float fBody = 0f;
    public float fHead = 0.35f;
    /// <summary>
    /// Overwritten on every GetLookPos call: 0 normally, 0.3 while following a screen click.
    /// </summary>
    public float fEye = 0f;
    public float fClamp = 0.5f;
    /// <summary>
    /// Lerp factor is deltaTime times this value; at 60 fps that is about 6/60 = 0.1 of the
    /// remaining distance per frame.
    /// </summary>
    public float m_LookTimeScale = 6f;
    Vector3 m_CurLookPos = Vector3.zero;
    float m_CurLookWeight = 0.0f;
    public YardPetAudioMgr AudioMgr { get { return _audioMgr; } }
    YardPetAudioMgr _audioMgr;
    /// <summary>
    /// Assigned in GameStart; Scale2Normal and the born animation read its scale, so they must not
    /// run before GameStart.
    /// </summary>
    PetVO m_PetVO = null;

    public void ChangeCleanState(int show)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_ChangeCleanState.ToString(), show));
    }

    /// <summary>
    /// The assigned value is ignored; any assignment shrinks the pet to 0.01 of unit scale.
    /// </summary>
    public bool Scale2Hide
    {
        set
        {
            transform.localScale = Vector3.one * 0.01f;
        }
    }
    /// <summary>
    /// The assigned value is ignored; any assignment restores the pet to the PetVO scale.
    /// </summary>
    public bool Scale2Normal
    {
        set
        {
            transform.localScale = Vector3.one * m_PetVO.scale;
        }
    }

    /// <summary>
    /// 获取属性最低的状态
    /// </summary>
    /// <returns></returns>
    public PetEnum.AIState LowAttrState()
    {
        if (TGameProxy.me == null || TGameProxy.me.playervo == null || TGameProxy.me.playervo.pet == null)
        {
            return PetEnum.AIState.None;
        }

        // Sickness takes priority over every feed attribute.
        if (HomeScene.IsPetSick)
        {
            return PetEnum.AIState.Sick;
        }

        if (TGameProxy.me.playervo.pet.feed_attr == null || TGameProxy.me.playervo.pet.feed_attr.attrs == null)
        {
            return PetEnum.AIState.None;
        }

        // The first attribute in list order whose value is zero or below and whose type is known
        // wins; for example, attrs [water 0, food 0] returns LowWater. Unknown types are skipped.
        foreach (FeedAttr.Attr attr in TGameProxy.me.playervo.pet.feed_attr.attrs)
        {
            if (attr.val <= 0)
            {
                switch (attr.type)
                {
                    case FEED_ATTR.FEED_ATTR_FOOD:
                        return PetEnum.AIState.LowFood;
                    case FEED_ATTR.FEED_ATTR_WATER:
                        return PetEnum.AIState.LowWater;
                    case FEED_ATTR.FEED_ATTR_MOOD:
                        return PetEnum.AIState.LowMood;
                    case FEED_ATTR.FEED_ATTR_CLEAN:
                        return PetEnum.AIState.LowClean;
                    default:
                        break;
                }
            }
        }

        return PetEnum.AIState.None;
    }

    protected override void GameAwake()
    {
        base.GameAwake();
        // Bit mask for the Physics.Raycast calls that detect clicks on the pet.
        m_PetLayer = 1 << LayerMask.NameToLayer(PetEnum.PetLayer);

        // Every subscription here must have a matching RemoveEvent in GameOnDestroy, or the
        // handler stays registered after the pet is destroyed.
        facade.AddEvent(Event_Enum.Raise_StartLookBowl.ToString(), EventStartLookBowl);
        facade.AddEvent(Event_Enum.Pet_PlayAudio.ToString(), EventPlayAudio);
        facade.AddEvent(Event_Enum.Pet_PlayEffect.ToString(), EventPlayEffect);
        facade.AddEvent(Event_Enum.Pet_RefreshYardPetCloth.ToString(), EventRefreshYardPetCloth);
        facade.AddEvent(Event_Enum.Pet_ShowOrHideCloth.ToString(), EventShowOrHideCloth);
        facade.AddEvent(Event_Enum.Pet_ActBorn.ToString(), EventActBorn);
        facade.AddEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), EventShowOrHideYardPet);
        facade.AddEvent(Event_Enum.Pet_WantLeaveSick.ToString(), EventWantLeaveSick);
        facade.AddEvent(Event_Enum.Pet_LeaveSick.ToString(), EventLeaveSick);
        facade.AddEvent(Event_Enum.Pet_LeavedSick.ToString(), EventLeavedSick);

        facade.AddEvent(Event_Enum.Pet_PlayAnimalAudio.ToString(), EventPlayAnimalAudio);
        facade.AddEvent(Event_Enum.Pet_SetLookAtPos.ToString(), EventSetLookAtPos);
        facade.AddEvent(Event_Enum.Pet_SetLookType.ToString(), EventSetLookType);

        facade.AddEvent(Event_Enum.Pet_MarkToLastPos.ToString(), EventMarkToLastPos);

    }

    GameObject m_TmpForLook1;
    /// <summary>
    /// Lazily creates a child object placed at the head bone, with zero local rotation, so its
    /// forward follows the pet's facing. Any exception is logged, and the object is returned even
    /// if only partly set up.
    /// </summary>
    GameObject TmpForLook1
    {
        get
        {
            if (m_TmpForLook1 == null)
            {
                try
                {
                    m_TmpForLook1 = new GameObject("TmpForLook");

                    // init
                    m_TmpForLook1.transform.SetParent(transform);
                    m_TmpForLook1.transform.localPosition = Vector3.zero;
                    m_TmpForLook1.transform.localScale = Vector3.one;
                    m_TmpForLook1.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    m_TmpForLook1.transform.position = m_HeadBone.position;
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("e.Message : " + e.Message);
                }

            }
            return m_TmpForLook1;
        }
    }
    bool IsAngleOut(Vector3 from, Vector3 to, float maxAngle)
    {
        if (Mathf.Abs(FSMHelper.CalVector3Angle(from, to)) > maxAngle)
            return true;
        return false;
    }

    /// <summary>
    /// -1 means no remembered click; otherwise GetLookPos increments it once per call to age the
    /// stored click.
    /// </summary>
    private Vector3 m_LastClickScreenPos = default(Vector3);
    private int m_LastClickScreenFrame = -1;
    /// <summary>
    /// A click is reused while the counter is between 1 and 69, so for about 69 look updates after
    /// it.
    /// </summary>
    public int m_ClickScreenLiveFrames = 70;
    public float m_ClickScreenDisScale = 0.3f;
    Transform m_HeadBone;
    private bool m_HaveLookPos = false;
    bool m_FeedStartLookBowl = false;
    Ray m_Ray = default(Ray);
    RaycastHit m_HitInfo = default(RaycastHit);
    int m_PetLayer;

    /// <summary>
    /// Increments the click age first, so a click recorded with age 0 becomes reusable (age 1) on
    /// the next call. Returns false for Free, or when the camera or target is missing; the caller
    /// then fades the look weight toward zero.
    /// </summary>
    bool GetLookPos(out Vector3 pos)
    {
        if (m_LastClickScreenFrame != -1) m_LastClickScreenFrame++;

        fEye = 0f;

        pos = Vector3.zero;
        switch (m_LookType)
        {
            case LookType.Camera:
                if (Camera.main == null) return false;
                // With offset 0.74, the target is 0.74 below and 0.74 in front of the camera.
                pos = Camera.main.transform.position - Camera.main.transform.up * m_LookCameraOffset + Camera.main.transform.forward * m_LookCameraOffset;
                return true;
            case LookType.NormalCamera:
                if (Camera.main == null) return false;
                pos = Camera.main.transform.position;
                return true;
            case LookType.Free:
                return false;
            case LookType.Tar:
                if (m_CurLookTar == null) return false;
                pos = m_CurLookTar.position;
                return true;
            case LookType.Feed:
                // Feed priority is the bowl once signalled, then a recent click, then the camera.
                if (m_FeedStartLookBowl)
                {
                    pos = PetEnum.m_PosToPlaceFood;
                    return true;
                }
                if (GetClickScreenInfo(out pos, true))
                {
                    fEye = 0.3f;
                    return true;
                }
                if (Camera.main == null) return false;
                pos = Camera.main.transform.position;
                return true;
            case LookType.PlayWithHost:
                if (GetClickScreenInfo(out pos, true))
                {
                    fEye = 0.3f;
                    return true;
                }
                if (Camera.main == null) return false;
                pos = Camera.main.transform.position;
                return true;
            case LookType.LookAtPos:
                // Until Pet_SetLookAtPos or SetLookAtPosTarget assigns it, this is Vector3.zero.
                pos = lookAtPosTarget;
                return true;
            default:
                break;
        }
        return false;
    }
    /// <summary>
    /// When the target is unavailable or outside m_Angle, it returns a point 2 units ahead of the
    /// head along the pet's facing and leaves haveLookPos false. Without a head bone, no fallback
    /// or angle check is applied.
    /// </summary>
    Vector3 UpdateLookPos(out bool haveLookPos)
    {
        haveLookPos = false;

        Vector3 _lookPos = Vector3.zero;
        if (m_HeadBone != null)
        {
            TmpForLook1.transform.position = m_HeadBone.position;
            if (!GetLookPos(out _lookPos))
            {
                return TmpForLook1.transform.position + TmpForLook1.transform.forward * 2f;
            }
            if (m_LookBoundaryMode != LookBoundaryMode.Free && IsAngleOut(TmpForLook1.transform.forward, _lookPos - TmpForLook1.transform.position, m_Angle))
            {
                return TmpForLook1.transform.position + TmpForLook1.transform.forward * 2f;
            }
        }
        haveLookPos = true;
        return _lookPos;
    }

    LookType m_LookType = LookType.Free;
    LookBoundaryMode m_LookBoundaryMode = LookBoundaryMode.Free;
    Transform m_CurLookTar = null;
    Vector3 lookAtPosTarget;
    public LookType SetLookType
    {
        set
        {
            // Re-setting the same type is a no-op, so an active click memory or bowl flag survives
            // it; any real change clears both.
            if (value == m_LookType) return;

            m_LastClickScreenFrame = -1;
            m_FeedStartLookBowl = false;
            m_LookType = value;
        }
    }

    public LookBoundaryMode SetLookBoundaryMode
    {
        set
        {
            if (value == m_LookBoundaryMode) return;
            m_LookBoundaryMode = value;
        }
    }
    public Vector3 SetLookAtPosTarget
    {
        set
        {
            lookAtPosTarget = value;
        }
    }

    /// <summary>
    /// Expects exactly [lookType, boundaryMode] as boxed ints; any other count is ignored.
    /// Returning true appears to be the convention for all handlers here.
    /// </summary>
    private bool EventSetLookType(object[] args)
    {
        if (args == null || args.Length != 2)
        {
            return true;
        }

        LookType lookType = (LookType)(int)args[0];
        LookBoundaryMode boundaryMode = (LookBoundaryMode)(int)args[1];
        SetLookType = lookType;
        SetLookBoundaryMode = boundaryMode;
        return true;
    }

    private bool EventSetLookAtPos(object[] args)
    {
        if (args == null || args.Length != 1)
        {
            return true;
        }

        lookAtPosTarget = (Vector3)args[0];
        return true;
    }

    /// <summary>
    /// Unity calls this on each IK pass. Both target and weight move toward their goals at the same
    /// rate, so switching targets glides instead of snapping.
    /// </summary>
    void OnAnimatorIK()
    {
        if (GetAnimator == null) return;


        m_CurLookPos = Vector3.Lerp(m_CurLookPos, UpdateLookPos(out m_HaveLookPos), Time.deltaTime * m_LookTimeScale);

        GetAnimator.SetLookAtPosition(m_CurLookPos);

        m_CurLookWeight = Mathf.Lerp(m_CurLookWeight, m_HaveLookPos ? 1f : 0f, Time.deltaTime * m_LookTimeScale);

        GetAnimator.SetLookAtWeight(m_CurLookWeight, fBody, fHead, fEye, fClamp);
    }
    /// <summary>
    /// Scale targets for the entry bounce, filled in by IE_Born from PetVO.scale.
    /// </summary>
    private Vector3 m_NormalScale = default(Vector3);
    private Vector3 m_ScaleStep1 = default(Vector3);
    private Vector3 m_ScaleStep2 = default(Vector3);

    PlayMakerFSM fsm = null;

    // Status

    bool m_IsActBorn = false;
    /// <summary>
    /// Setting m_IsActBorn makes IE_Born shrink the pet first and makes Step4 skip AddPetComs, so
    /// the state machine is not added a second time.
    /// </summary>
    private bool EventActBorn(object[] args)
    {
        m_IsActBorn = true;
        StartCoroutine("IE_Born");
        return true;
    }

    /// <summary>
    /// After one end-of-frame wait, chains four linear tweens: 1.2x over 0.15 s, back to 1x, 1.1x,
    /// then 1x over 0.07 s each, for 0.36 s in all. From GameStart the tween starts from the
    /// current scale, since m_IsActBorn is false.
    /// </summary>
    IEnumerator IE_Born()
    {
        if (m_IsActBorn)
        {
            transform.localScale = Vector3.one * 0.01f;
        }
        yield return new WaitForEndOfFrame();
        m_NormalScale = Vector3.one * m_PetVO.scale;

        m_ScaleStep1 = m_NormalScale * 1.2f;
        m_ScaleStep2 = m_NormalScale * 1.1f;

        // iTween invokes "oncomplete" by method name on this GameObject, so the OnBornFinish_Step
        // names must match these strings.
        iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "scale", m_ScaleStep1, "time", 0.15f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnBornFinish_Step1"));
    }

    void OnBornFinish_Step1()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "scale", m_NormalScale, "time", 0.07f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnBornFinish_Step2"));
    }

    void OnBornFinish_Step2()
    {

        iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "scale", m_ScaleStep2, "time", 0.07f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnBornFinish_Step3"));
    }

    void OnBornFinish_Step3()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "scale", m_NormalScale, "time", 0.07f, "easeType", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "OnBornFinish_Step4"));
    }

    /// <summary>
    /// Puts the pet at local height 0.01, adds components only on the first entry, announces
    /// Pet_BornEnd, then clears the act-born flag for later calls.
    /// </summary>
    void OnBornFinish_Step4()
    {
        Vector3 pos = transform.localPosition;
        pos.y = 0.01f;
        transform.localPosition = pos;
        if (!m_IsActBorn)
        {
            AddPetComs();
        }

        facade.DispatchEvent(new GameEvent(Event_Enum.Pet_BornEnd.ToString(), null));
        m_IsActBorn = false;
    }

    /// <summary>
    /// Adds the FSM named by the yard config. It stores the hash of the create data's fsmPetData in
    /// the FSM's PetData int, which EventPlayAudio compares against args[0]. It then enables
    /// movement, registers with PetMoveMgr, shows the shadow and broadcasts this pet as created.
    /// </summary>
    void AddPetComs()
    {
        fsm = FSMHelper.AddFSM(transform, m_PetYardConfig.fsmName);
        FsmInt petData = fsm.FsmVariables.GetFsmInt("PetData");
        if (petData != null && _createData != null)
        {
            petData.Value = _createData.fsmPetData.GetHashCode();
        }

        if (m_CharacterCtr != null) m_CharacterCtr.enabled = true;

        PetMoveMgr.Set(transform);

        //current shadow
        if (_shadow != null)
        {
            _shadow.gameObject.SetActive(true);
        }

        facade.DispatchEvent(new GameEvent(Event_Enum.Home_YardPetCreated.ToString(), this));
    }

    /// <summary>
    /// Expects one bool. Showing applies any pending outfit and sends LEAVE_HIDE to the FSM. Hiding
    /// sends TO_HIDE and turns off the selected floor click effect.
    /// </summary>
    private bool EventShowOrHideYardPet(object[] args)
    {
        if (args == null || args.Length != 1)
        {
            return true;
        }

        bool show = (bool)args[0];

        if (_shadow != null)
        {
            _shadow.gameObject.SetActive(show);
        }

        if (show)
        {
            RefreshCloth();

            if (fsm != null)
            {
                fsm.SendEvent("LEAVE_HIDE");
            }
        }
        else
        {
            if (fsm != null)
            {
                fsm.SendEvent("TO_HIDE");
            }
        }
        if (!show)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideClickFloorEffect.ToString(), SceneClickAndEffectProxy.ClickFloorEffectType.XuanZhong, false));
        }

        return true;
    }

    public bool m_ShowClickScreenPoint = false;



    /// <summary>
    /// Stays set until SetLookType changes the look type.
    /// </summary>
    bool EventStartLookBowl(object[] args)
    {
        m_FeedStartLookBowl = true;
        return true;
    }

    /// <summary>
    /// While the mouse button is down, pressed or released this frame, the screen click is
    /// converted to a world point. That point has the click's x and y but the depth of a spot
    /// m_ClickScreenDisScale ahead of the pet, so with scale 0.3 it lies at the depth of a point
    /// 0.3 units in front of the pet. With ignorePet, a click whose ray hits the pet layer within
    /// 100 units returns false and is not stored. Otherwise the stored point is reused while its
    /// age is valid.
    /// </summary>
    bool GetClickScreenInfo(out Vector3 pos, bool ignorePet = false)
    {
        pos = Vector3.zero;

        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
        {
            m_LastClickScreenPos = Camera.main.WorldToScreenPoint(transform.position + transform.forward * m_ClickScreenDisScale);
            m_LastClickScreenPos.x = UIHelper.GetClickPos().x;
            m_LastClickScreenPos.y = UIHelper.GetClickPos().y;
            m_LastClickScreenPos = Camera.main.ScreenToWorldPoint(m_LastClickScreenPos);
            if (ignorePet)
            {
                m_Ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
                if (Physics.Raycast(m_Ray, out m_HitInfo, 100f, m_PetLayer))
                {
                    return false;
                }
            }
            pos = m_LastClickScreenPos;
            // Age 0 means just recorded; GetLookPos's increment makes it reusable from the next
            // call.
            m_LastClickScreenFrame = 0;

            return true;
        }
        else if (m_LastClickScreenFrame < m_ClickScreenLiveFrames && m_LastClickScreenFrame > 0)
        {
            pos = m_LastClickScreenPos;
            return true;
        }

        return false;
    }

    /// <summary>
    /// args[0] is the effect name; extra arguments are ignored.
    /// </summary>
    private bool EventPlayEffect(object[] args)
    {
        if (args == null || args.Length < 1)
        {
            return true;
        }

        string effectName = (string)args[0];

        DoPlayEffect(effectName);

        return true;
    }
    /// <summary>
    /// Same as the Pet_PlayEffect event, plus a game-guider check with id "10061".
    /// </summary>
    public string PlayEffect
    {
        set
        {
            DoPlayEffect(value);
            UI_GameGuider.CheckUIGameGuider("10061");
        }
    }

    /// <summary>
    /// "drool" deliberately plays nothing, and unknown names are ignored. Every effect sets
    /// DeleteOld, so repeating it replaces the previous instance.
    /// </summary>
    private void DoPlayEffect(string effectName)
    {
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        EffectHelper.EffectData effectData;
        switch (effectName)
        {
            case "drool":
                //drool
                break;
            case "fly":
                //fly 
                effectData = new EffectHelper.EffectData
                {
                    Parent = transform,
                    Bundle = Enum_Bundle.general_bundle.ToString(),
                    Prefab = "E_Action_HouseFly",
                    Time = 2.5f,
                    DeleteOld = true
                };
                EffectHelper.PlayFx(effectData);
                break;
            // Placed at the spot on the pet under the current click, not parented to the pet.
            case "addExp":
                //addExp
                effectData = new EffectHelper.EffectData
                {
                    Bundle = Enum_Bundle.general_bundle.ToString(),
                    Prefab = "E_TouchGet",
                    Time = 2,
                    Pos = GetHitPetPos(),
                    DeleteOld = true
                };
                EffectHelper.PlayFx(effectData);
                break;
            case "yun":
                //yun
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.maoxingxing, null);
                effectData = new EffectHelper.EffectData
                {
                    Parent = transform,
                    Bundle = Enum_Bundle.general_bundle.ToString(),
                    Prefab = "E_Xuanyun",
                    Time = 1.5f,
                    Pos = new Vector3(0, 0.6f, 0),
                    DeleteOld = true
                };
                EffectHelper.PlayFx(effectData);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the world point where the click ray hits the pet layer within 100 units; otherwise
    /// it falls back to the click position in screen coordinates.
    /// </summary>
    Vector3 GetHitPetPos()
    {
        m_Ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
        if (Physics.Raycast(m_Ray, out m_HitInfo, 100f, m_PetLayer))
        {
            return m_HitInfo.point;
        }

        return UIHelper.GetClickPos();
    }

    /// <summary>
    /// Requires exactly three arguments: args[1] is an int audio id and args[2] a float volume;
    /// args[0] is not read. Unlike EventPlayAudio, no pet-id filter applies. The clip loads
    /// asynchronously and plays on the GameApp object.
    /// </summary>
    private bool EventPlayAnimalAudio(object[] args)
    {
        if (args == null || args.Length != 3)
        {
            return true;
        }
        PetEnum.AudioID _id = (PetEnum.AudioID)(int)args[1];
        if (_audioMgr == null)
        {
            return true;
        }
        float vol = (float)args[2];

        var data = _audioMgr.GetAudioData(_id);
        if (data == null)
        {
            return true;
        }
        UGUItools.LoadAssetByAssetBundle<AudioClip>(data.bundle, data.prefab,
            (AudioClip obj) =>
            {
                BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, obj, vol, true);
            });
        return true;
    }
    /// <summary>
    /// args[0] must equal this pet's PetData value, so only the addressed pet responds; before
    /// AddPetComs there is no FSM and the request is dropped. args[2] is an optional volume that
    /// defaults to 1.
    /// </summary>
    private bool EventPlayAudio(object[] args)
    {
        if (args == null || args.Length < 2)
        {
            return true;
        }

        //check id
        if (fsm == null) return true;
        FsmInt petData = fsm.FsmVariables.GetFsmInt("PetData");
        if (petData == null) return true;

        int id = (int)args[0];
        if (petData.Value != id) return true;

        PetEnum.AudioID _id = (PetEnum.AudioID)(int)args[1];
        if (_audioMgr == null)
        {
            return true;
        }

        float vol = 1f;
        if (args.Length > 2)
        {
            vol = (float)args[2];
        }

        YardPetAudioMgr.PetAudioData data = _audioMgr.GetAudioData(_id);
        if (data == null || string.IsNullOrEmpty(data.bundle) || string.IsNullOrEmpty(data.prefab))
        {
            return true;
        }
        UGUItools.LoadAssetByAssetBundle<AudioClip>(data.bundle, data.prefab,
            (AudioClip obj) =>
            {
                BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, obj, vol, true);
            });

        return true;
    }




    /// <summary>
    /// lastTime starts at -10 so a limb's first step is not held back by the interval; lenList
    /// caches the count for UpdateFootStep.
    /// </summary>
    private void InitFootStep()
    {
        m_CheckDataList.Clear();
        var nameList = System.Enum.GetValues(typeof(NameType));
        foreach (NameType _nameType in nameList)
        {
            m_CheckDataList.Add(new CheckData { name = _nameType.ToString(), lastTime = -10, lastDownTime = 0, lastVal = 0 });
        }
        lenList = m_CheckDataList.Count;
    }




    List<CheckData> m_CheckDataList = new List<CheckData>();
    int idx = 0;
    int lenList = 0;
    float m_TimeNow = 0f;
    float nowVal = 0f;
    /// <summary>
    /// Uses realtimeSinceStartup, so step timing ignores Time.timeScale.
    /// </summary>
    void UpdateFootStep()
    {
        if (GetAnimator == null || m_PetYardConfig == null) return;

        m_TimeNow = Time.realtimeSinceStartup;
        idx = 0;
        while (idx < lenList)
        {
            DoCheck(m_CheckDataList[idx++]);
        }
    }
    /// <summary>
    /// A limb fires when its curve is at or below footStepConfig.low, has kept falling for at least
    /// downTime, and its own interval has passed. For example, with downHeight 0.05, samples 0.5
    /// then 0.4 count as falling, and a flat sample resets lastDownTime to now. Firing also resets
    /// lastDownTime, so each step needs a fresh fall.
    /// </summary>
    void DoCheck(CheckData data)
    {
        if (data == null) return;

        nowVal = GetAnimator.GetFloat(data.name);
        if (!IsDown(data.lastVal, nowVal))
        {
            data.lastDownTime = m_TimeNow;
        }
        data.lastVal = nowVal;

        if (nowVal <= m_PetYardConfig.footStepConfig.low && m_TimeNow - data.lastDownTime >= m_PetYardConfig.footStepConfig.downTime && (m_TimeNow - data.lastTime) >= m_PetYardConfig.footStepConfig.interval)
        {
            //play sound
            data.lastTime = m_TimeNow;
            data.lastDownTime = m_TimeNow;
            PlayFootStepSound(m_TimeNow);
        }
    }
    /// <summary>
    /// Shared across all limbs, so steps from different feet closer together than soundInteval play
    /// only one sound.
    /// </summary>
    float m_LastTimePlayFootStep = 0f;
    void PlayFootStepSound(float time)
    {
        if (time - m_LastTimePlayFootStep <= m_PetYardConfig.footStepConfig.soundInteval) return;
        m_LastTimePlayFootStep = time;
        // Broadcasts Pet_PlayAudio with the HitAnimal id, volume 1 and this GameObject.
        facade.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), PetEnum.AudioID.HitAnimal, 1f, this.gameObject));
    }

    /// <summary>
    /// True only if the value dropped by more than downHeight since the previous sample.
    /// </summary>
    bool IsDown(float last, float now)
    {
        return (last - now) > m_PetYardConfig.footStepConfig.downHeight ? true : false;
    }

    /// <summary>
    /// The assigned value is ignored; any assignment broadcasts GameGuider_Inited.
    /// </summary>
    public bool GameGuiderInited
    {
        set
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_Inited.ToString(), null));
        }
    }
    /// <summary>
    /// Set in GameStart from createPar; the hash of its fsmPetData becomes this pet's audio id in
    /// AddPetComs.
    /// </summary>
    public FriendPet.FriendPetCreateData _createData = null;
    protected override void GameStart()
    {
        // While sick, the outfit ids are cleared before base.GameStart runs.
        if (HomeScene.IsPetSick && m_clothData != null)
        {
            m_clothData.clothIDs = null;
        }
        base.GameStart();

        if (createPar != null)
        {
            _createData = (FriendPet.FriendPetCreateData)createPar;
        }

        if (GetAnimator != null)
        {
            m_HeadBone = GetAnimator.GetBoneTransform(HumanBodyBones.Head);
        }

        // Head bone, PetVO, config, audio manager and footstep data must all be ready before the
        // entry animation or AddPetComs, which read them.
        m_PetVO = DataBase.GetData<PetVO>(GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
        m_PetYardConfig = new PetYardConfig(m_PetVO.YardConfigID);
        _audioMgr = new YardPetAudioMgr(m_PetVO.id, m_PetVO.bundle);
        InitFootStep();
        if (PetProxy.IsShowYardPet)
        {
            // If shown, components are added when the bounce ends; if hidden, the pet is shrunk
            // and components are added at once.
            StartCoroutine("IE_Born");
        }
        else
        {
            transform.localScale = Vector3.one * 0.01f;
            AddPetComs();
        }

        StartCoroutine("IE_SetPetCamera");
    }

    /// <summary>
    /// Waits two end-of-frame points before choosing the camera: the home-show camera if that show
    /// is ready, else the pet play camera.
    /// </summary>
    IEnumerator IE_SetPetCamera()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (PetProxy.IsReadyToPlayHomeShow)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.HomeShowCamera));
        }
        else
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetPlaySelf));
        }
    }
    protected override void GameUpdate()
    {
        base.GameUpdate();
    }



    /// <summary>
    /// Must remove exactly the handlers added in GameAwake.
    /// </summary>
    protected override void GameOnDestroy()
    {
        base.GameOnDestroy();

        facade.RemoveEvent(Event_Enum.Raise_StartLookBowl.ToString(), EventStartLookBowl);
        facade.RemoveEvent(Event_Enum.Pet_PlayAudio.ToString(), EventPlayAudio);
        facade.RemoveEvent(Event_Enum.Pet_PlayEffect.ToString(), EventPlayEffect);
        facade.RemoveEvent(Event_Enum.Pet_RefreshYardPetCloth.ToString(), EventRefreshYardPetCloth);
        facade.RemoveEvent(Event_Enum.Pet_ShowOrHideCloth.ToString(), EventShowOrHideCloth);
        facade.RemoveEvent(Event_Enum.Pet_ActBorn.ToString(), EventActBorn);
        facade.RemoveEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), EventShowOrHideYardPet);
        facade.RemoveEvent(Event_Enum.Pet_WantLeaveSick.ToString(), EventWantLeaveSick);
        facade.RemoveEvent(Event_Enum.Pet_LeaveSick.ToString(), EventLeaveSick);
        facade.RemoveEvent(Event_Enum.Pet_LeavedSick.ToString(), EventLeavedSick);
        facade.RemoveEvent(Event_Enum.Pet_PlayAnimalAudio.ToString(), EventPlayAnimalAudio);
        facade.RemoveEvent(Event_Enum.Pet_SetLookAtPos.ToString(), EventSetLookAtPos);
        facade.RemoveEvent(Event_Enum.Pet_SetLookType.ToString(), EventSetLookType);
        facade.RemoveEvent(Event_Enum.Pet_MarkToLastPos.ToString(), EventMarkToLastPos);
    }

    /// <summary>
    /// Stores the current position and rotation in PetEnum with BornToLastPos set.
    /// </summary>
    private bool EventMarkToLastPos(object[] args)
    {
        //记录宠物最后一次位置
        PetEnum.BornLastPos = this.transform.position;
        PetEnum.BornLastRot = this.transform.eulerAngles;
        PetEnum.BornToLastPos = true;
        return true;
    }

    /// <summary>
    /// Always marks the outfit dirty, so a change made while hidden is applied by the next show; it
    /// refreshes at once only when the pet is shown.
    /// </summary>
    private bool EventRefreshYardPetCloth(object[] args)
    {
        _clothDirty = true;
        if (!PetProxy.IsShowYardPet)
        {
            return true;
        }
        RefreshCloth();
        return true;
    }

    /// <summary>
    /// true puts the follow-pet outfit back on; false passes null to the cloth manager. The dirty
    /// flag is not touched.
    /// </summary>
    private bool EventShowOrHideCloth(object[] args)
    {
        if (args == null || args.Length != 1)
        {
            return true;
        }

        bool changeToNomCloth = (bool)args[0];
        if (changeToNomCloth)
        {
            GetClothMgr.GetOns(CommonDataMgr.GetFollowPetWearCloth().ToArray());
        }
        else
        {
            GetClothMgr.GetOns(null);
        }


        return true;
    }

    // 刷新衣服——假换装
    bool _clothDirty = false;
    /// <summary>
    /// Runs only when marked dirty, and clears the flag before applying, so repeated calls apply at
    /// most once per change.
    /// </summary>
    void RefreshCloth()
    {
        if (!_clothDirty)
        {
            return;
        }
        _clothDirty = false;

        if (GetClothMgr != null)
        {
            GetClothMgr.GetOns(CommonDataMgr.GetFollowPetWearCloth().ToArray());
        }
    }

    GameProxy m_GameProxy = null;
    /// <summary>
    /// Looked up from the facade on first use, then cached.
    /// </summary>
    GameProxy TGameProxy
    {
        get
        {
            if (m_GameProxy == null)
            {
                m_GameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
            }
            return m_GameProxy;
        }
    }

    /// <summary>
    /// Last step of leaving sickness: removes the home mask and shows all home UI nodes with delay.
    /// </summary>
    private bool EventLeavedSick(object[] args)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideMask.ToString(), false));

        facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
        return true;
    }

    /// <summary>
    /// Registers the note command before executing it.
    /// </summary>
    private bool EventWantLeaveSick(object[] args)
    {
        Facade.instance.RegisterCmd(typeof(UI_HeiNoteCommand), UI_HeiNoteCommand.NAME);
        Facade.instance.ExecuteCmd(new GameEvent(UI_HeiNoteCommand.NAME, null));
        return true;
    }

    /// <summary>
    /// Hands the leave-sick transition to the FSM; nothing happens before AddPetComs.
    /// </summary>
    private bool EventLeaveSick(object[] args)
    {
        if (fsm != null)
        {
            fsm.SendEvent("LEAVE_SICK");
        }
        return true;
    }

    /// <summary>
    /// Plays a transition effect, then loads the drip item asynchronously under the "toy" child.
    /// The callback rechecks toyPoint, clones the item there and gives it this pet's layer. The
    /// outfit is replaced with the PetVO sick cloth id.
    /// </summary>
    public void ToSick()
    {
        var _effectData = new EffectHelper.EffectData
        {
            Bundle = Enum_Bundle.general_bundle.ToString(),
            Prefab = "E_shuipingguodu",
            Parent = transform,
            Time = 1,
        };
        EffectHelper.PlayFx(_effectData);

        var toyPoint = transform.FindChild("toy");
        if (toyPoint != null)
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.item_bundle.ToString(), "Item_diaoshuiping",
                (GameObject obj) =>
                {
                    if (toyPoint != null)
                    {
                        GameObject _toyGo = UIHelper.CloneGo(toyPoint, obj);
                        if (_toyGo != null)
                        {
                            UIHelper.ChangeLayer(gameObject.layer, _toyGo);
                            ShaderTools.ForceShaderSpecifyObj(_toyGo);
                        }
                    }
                });
        }
        GetClothMgr.GetOns(new uint[] { (uint)m_PetVO.sickClothID });
    }

    /// <summary>
    /// Undoes ToSick: clears every child under "toy" and restores the follow-pet outfit.
    /// </summary>
    public void LeaveSick()
    {
        var toyPoint = transform.FindChild("toy");
        if (toyPoint != null)
        {
            UIHelper.DestroyAllChildren(toyPoint);
        }
        GetClothMgr.GetOns(CommonDataMgr.GetFollowPetWearCloth().ToArray());
    }

    
}
