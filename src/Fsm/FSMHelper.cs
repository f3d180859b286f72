/*
 * Builds PlayMaker state machines in code for pets and offers small geometry helpers for the pets'
 * actions. AddFSM adds the component, declares the variables that the actions share, and seeds
 * AIState from the pet's own judgement. It then builds either the friend graph or the home graph,
 * chosen by the template name. The State helper turns each listed event into a global transition,
 * so a UI can send it from any state, and it chains states through FINISHED. Transition both adds
 * a local route and returns the event that a branching action sends. Move, WaitFinishAct and the
 * related helpers configure actions with time limits, so a stuck animation or move cannot hold the
 * machine forever.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using melbeVo;

/// <summary>
/// 宠物 FSM 的辅助: 给宠物加上 FSM (按模板名建好状态), 找到宠物的 FSM, 以及 FSM 动作用到的几何计算
/// </summary>
public static class FSMHelper
{
    /// <summary>
    /// 好友家里两只宠物的模板 (PetYardConfig.friendFsmName); 其余为自家宠物的模板 (fsmName)
    /// </summary>
    const string FriendTemplate = "FSMTemplate/template_Friend";

    /// <summary>
    /// 等一个动作播完最多的秒数 (没有播完时照样继续)
    /// </summary>
    const float ActMaxTime = 5f;

    /// <summary>
    /// 等宠物走到目的地最多的秒数
    /// </summary>
    const float MoveMaxTime = 10f;

    /// <summary>
    /// 等宠物出场表演 (出场动作和对话) 最多的秒数
    /// </summary>
    const float HomeShowMaxTime = 10f;

    /// <summary>
    /// These names are declared on every pet FSM. The code below reads AIState and H_back_eventName
    /// by name, so those two must stay in the lists.
    /// </summary>
    static readonly string[] IntVariables =
    {
        "PetData", "AIState", "AIStateLast",
        "H_click1_id", "H_click1_state", "H_click1_score", "H_click1_id_2_click1_id",
        "H_click2_id", "H_click2_state", "H_click2_score", "H_click2_id_2_click2_id",
        "H_click3_id", "H_click3_state", "H_click_to_id",
        "C_enter_enterID", "C_enter_stateName", "C_enter_finishAudioID", "C_child_finishID", "C_click_enterID", "C_click_stateName",
    };
    static readonly string[] FloatVariables = { "ModuleEnterTime", "ModuleEnterTime1", "DragPetWorldY", "DragPetLocalY" };
    static readonly string[] StringVariables = { "H_back_eventName", "C_back_eventName" };

    /// <summary>
    /// 以宠物的名字 (创建时登记的 mediator 名) 找到它身上的 FSM; 宠物未创建或 FSM 未加上时为 null
    /// </summary>
    public static PlayMakerFSM GetPetFsm(CMD_Enum pet)
    {
        // Pets are looked up by the enum's ToString(), so the mediator must be registered under
        // exactly that name.
        MediatorBasic mediator = Facade.instance.GetMediator(pet.ToString());
        if (mediator == null || mediator.View == null)
        {
            return null;
        }
        return mediator.View.GetComponent<PlayMakerFSM>();
    }

    /// <summary>
    /// from 转到 to 的角度 (度), 绕 y 轴向右转为正
    /// </summary>
    public static float CalVector3Angle(Vector3 from, Vector3 to)
    {
        // Returns 0 when either vector has (near) zero length, which also avoids dividing by zero
        // below.
        float len = from.magnitude * to.magnitude;
        if (len < 1e-6f)
        {
            return 0f;
        }
        // Clamping keeps rounding just past ±1 from turning Acos into NaN. Example: from (0,0,1)
        // to (1,0,0) has dot 0, so 90°; the cross product's y is +1, so the result is +90.
        float angle = (float)Math.Acos(Mathf.Clamp(Vector3.Dot(from, to) / len, -1f, 1f)) * Mathf.Rad2Deg;
        return Vector3.Cross(from, to).y < 0f ? -angle : angle;
    }

    /// <summary>
    /// 点是否在多边形 (按顺序的顶点) 之内, 只看水平面 (x, z)
    /// </summary>
    public static bool Contains(Vector3[] polygon, Vector3 point)
    {
        bool inside = false;
        // Ray casting: j trails i, so each edge (j,i) is tested, including the closing edge from
        // last to first, and each crossing of a +x ray flips the result. For the square
        // (0,0),(2,0),(2,2),(0,2) and the point (1,1), only the edge at x=2 is crossed, so the
        // result is true. An empty array gives false.
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector3 a = polygon[i];
            Vector3 b = polygon[j];
            // The first test excludes edges with equal z, so the division never divides by zero.
            if ((a.z > point.z) != (b.z > point.z) && point.x < (b.x - a.x) * (point.z - a.z) / (b.z - a.z) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// 屏幕上的点在世界中的位置, 取与 depthPos 相同的深度 (拖动物体时用物体的位置)
    /// </summary>
    public static Vector3 PosScreenToWorld(Camera camera, Vector3 screenPos, Vector3 depthPos)
    {
        if (camera == null)
        {
            // Without a camera the depth reference is returned unchanged.
            return depthPos;
        }
        // Takes the screen depth of depthPos, so the result lies in the plane of the camera at
        // that object's distance.
        screenPos.z = camera.WorldToScreenPoint(depthPos).z;
        return camera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// 给宠物加上名为 fsmName 的 FSM: 声明游戏读写的变量, 建好各界面发来的事件所进入的状态
    /// (各状态用项目的动作回应界面: 准备好、到达、动画播完、离开等); FSM 在宠物的 Start 时开始, 按宠物自己判断的状态 (AIState) 进入生病或待机
    /// </summary>
    public static PlayMakerFSM AddFSM(Transform pet, string fsmName)
    {
        PlayMakerFSM pm = pet.gameObject.AddComponent<PlayMakerFSM>();
        Fsm fsm = pm.Fsm;
        fsm.Name = fsmName;
        foreach (string name in IntVariables)
        {
            fsm.Variables.Add(name, new FsmInt());
        }
        foreach (string name in FloatVariables)
        {
            fsm.Variables.Add(name, new FsmFloat());
        }
        foreach (string name in StringVariables)
        {
            fsm.Variables.Add(name, new FsmString());
        }
        // The Move helper binds SetMoveAndWaitFinish to this flag.
        fsm.Variables.Add("MoveFinished", new FsmBool());

        ClientPet owner = pet.GetComponent<ClientPet>();
        // Seeded before any state is built; JudgeSick compares this value with Sick.
        fsm.Variables.GetFsmInt("AIState").Value = (int)LowAttrState(owner);
        // An exact string match; any other name builds the home graph.
        if (fsmName == FriendTemplate)
        {
            BuildFriend(fsm, owner);
        }
        else
        {
            BuildHome(fsm, owner);
        }
        return pm;
    }

    /// <summary>
    /// 宠物自己判断的状态 (生病、饥饿等)
    /// </summary>
    static PetEnum.AIState LowAttrState(ClientPet owner)
    {
        YardPet yardPet = owner as YardPet;
        if (yardPet != null)
        {
            return yardPet.LowAttrState();
        }
        FriendPet friendPet = owner as FriendPet;
        // A pet that is neither a YardPet nor a FriendPet starts as None.
        return friendPet != null ? friendPet.LowAttrState() : PetEnum.AIState.None;
    }

    /// <summary>
    /// 自家宠物: 出场表演、生病判断, 然后待机 (恢复自由地看); 点地移动、隐藏、生病、升级、饲养 (跑过来, 喂食/喝水/梳洗/玩耍)、调教、收集、场景触发、引导
    /// </summary>
    static void BuildHome(Fsm fsm, ClientPet owner)
    {
        FsmState state = State(fsm, "HomeShow", "Judge");
        state.AddAction<PetJudgeHomeShow>().maxTime = HomeShowMaxTime;
        JudgeSick(fsm, State(fsm, "Judge", "Idle"));
        // Idle has no FINISHED route, so the pet stays idle until one of these or another global
        // event arrives.
        AddIdle(fsm, "LEAVE_RAISE", "LEAVE_RAISE_PET", "OUT_LEAVE_INTERACTION", "OUT_LEAVE_AWARD", "COLLECT_END", "GAME_GUIDER_END").AddAction<RecoverPetLook>();

        state = State(fsm, "Hide", null, "TO_HIDE");
        SetAIState(state, PetEnum.AIState.None);
        state.AddAction<HidePetByScale>();
        SetProperty(State(fsm, "LeaveHide", "Idle", "LEAVE_HIDE"), owner, "Scale2Normal", (FsmBool)true);

        AddSick(fsm);

        State(fsm, "LevUpReady", null, "TO_PET_LEV_UP").AddAction<PetLevUpReady>();
        // LevUp has no finishedTo, so the FSM waits there for END_PET_LEV_UP after the animation.
        WaitFinishAct(State(fsm, "LevUp", null, "DO_PET_LEV_UP"), PetEnum.ActID.Stand2LevUp, PetEnum.ActState.LevUp);
        state = State(fsm, "LevUpEnd", "Idle", "END_PET_LEV_UP");
        // Each Transition both adds the local route and gives the judge the event it sends. If the
        // judge sends none, the state finishes into Idle.
        PetLevUpEndJudge judge = state.AddAction<PetLevUpEndJudge>();
        judge.toFoodOrWater = Transition(state, "BACK_TO_FEED", "FeedReady");
        judge.toMood = Transition(state, "BACK_TO_PLAY", "PlayReady");
        judge.toClean = Transition(state, "BACK_TO_CLEAN", "CleanReady");
        judge.toTrainPet = Transition(state, "BACK_TO_TRAIN", "Train");
        judge.toSceneTriggerMake = Transition(state, "BACK_TO_SCENE_TRIGGER", "SceneTrigger");

        state = State(fsm, "RunToRaise", "RaiseReached", "WANT_TO_RAISE_PET");
        SetAIState(state, PetEnum.AIState.Interacte);
        Move(fsm, state, PetMoveMgr.MoveType.RunToRaisePet);
        State(fsm, "RaiseReached", null, "REACHED_RAISE_PET").AddAction<PetRunToRaiseReached>();
        RaiseReady(State(fsm, "FeedReady", null, "REACHED_FEED"), PetEnum.AIState.FoodOrWater);
        RaiseReady(State(fsm, "CleanReady", null, "WANT_TO_CLEAN"), PetEnum.AIState.Clean);
        RaiseReady(State(fsm, "PlayReady", null, "REACHED_PLAY"), PetEnum.AIState.Mood);
        // All feeding animations finish into RaiseEnd, which has no finishedTo and so stays there
        // after RaiseFinish.
        RaiseAnim(State(fsm, "Eat", "RaiseEnd", "FEED"), PetEnum.ActID.BeforeEatDrink2EatDrink, PetEnum.ActState.EatDrink);
        RaiseAnim(State(fsm, "Drink", "RaiseEnd", "FEED_WATER"), PetEnum.ActID.Drink, PetEnum.ActState.EatDrink);
        state = State(fsm, "Brush", "RaiseEnd", "CLEAN");
        state.AddAction<PlayCleanAudio>();
        RaiseAnim(state, PetEnum.ActID.Brushing, PetEnum.ActState.Brushing);
        state = State(fsm, "Play", "RaiseEnd", "DO_PLAY");
        state.AddAction<ToPlayRaiseAnim>();
        state.AddAction<WaitAnimFinish>();
        state = State(fsm, "RaiseEnd", null);
        state.AddAction<RaiseAnimFinish>();
        state.AddAction<RaiseFinish>();

        state = State(fsm, "Train", null, "REACHED_OWNER");
        SetAIState(state, PetEnum.AIState.Interacte);
        state.AddAction<RecoverPetLook>();
        state.AddAction<PetTrainReached>();
        SetAIState(State(fsm, "Award", null, "OUT_BREAK_TO_AWARD"), PetEnum.AIState.Interacte);

        state = State(fsm, "Collect", "Collected", "COLLECT_BEGIN");
        SetAIState(state, PetEnum.AIState.None);
        // A timeout detours through CollectTimeOut, and a normal arrival finishes directly; both
        // paths end in Collected.
        Move(fsm, state, PetMoveMgr.MoveType.RunToCollectGuider).timeOutEvent = Transition(state, "COLLECT_TIME_OUT", "CollectTimeOut");
        State(fsm, "CollectTimeOut", "Collected").AddAction<ToCollectTimeOutReached>();
        State(fsm, "Collected", null, "COLLECT_REACHED");

        AddSceneTrigger(fsm);

        SetAIState(State(fsm, "Guider", null, "GAME_GUIDER_BEGIN"), PetEnum.AIState.None);
    }

    /// <summary>
    /// 好友家里的宠物 (PetData: 对方的或自己的): 告知生病判断已做完, 然后待机或生病; 点地移动; 被点时挨打; 对方的宠物被打到生病;
    /// 聚焦对方的宠物时它让我的宠物避开或靠近, 没生病时跑来找我; 摸摸; 不再聚焦时进过生病动作的回到生病, 其余待机; 场景触发
    /// </summary>
    static void BuildFriend(Fsm fsm, ClientPet owner)
    {
        FsmState state = State(fsm, "Judge", "Idle");
        state.AddAction<FriendHeAfterJudgeSick>();
        JudgeSick(fsm, state);
        // In this graph Idle is entered globally only by SET_MY_FREE, or through FINISHED routes
        // from other states.
        FsmState idle = AddIdle(fsm, "SET_MY_FREE");

        // 不再聚焦 (OUT_BREAK_TO_FREE), 挨打或摸摸做完: 进过生病动作的 (被打到生病的对方的宠物) 回到生病, 其余待机
        state = State(fsm, "Free", null, "OUT_BREAK_TO_FREE");
        FriendHeIsInSickAnim inSick = state.AddAction<FriendHeIsInSickAnim>();
        // A default FsmOwnerDefault targets the GameObject that owns this FSM.
        inSick.target = new FsmOwnerDefault();
        inSick.inSickAnim = Transition(state, "IN_SICK", "Sick");
        inSick.notInSickAnim = Transition(state, "NOT_SICK", "Idle");

        // 点到对方的宠物 (捣蛋): 挨打, 然后告知捣蛋界面打了一次 (H_back_eventName)
        state = State(fsm, "Hit", "Free");
        SetHitState hit = state.AddAction<SetHitState>();
        hit.click1_id = PetEnum.ActID.HitStand1;
        hit.back_eventName = Event_Enum.UIVisitFriend_HitOneTime.ToString();
        state.AddAction<SetActAniAsTrigger>().enterID = PetEnum.ActID.HitStand1;
        // Passes the H_back_eventName variable itself, so HitBack receives whatever that variable
        // holds when this action runs.
        SetProperty(state, owner, "HitBack", fsm.Variables.GetFsmString("H_back_eventName"));

        FsmState sick = AddSick(fsm);
        // 已进过生病动作的收到 TO_SICK (捣蛋界面再打开时) 照旧病着, 其余生病
        state = State(fsm, "JudgeToSick", null, "TO_SICK");
        inSick = state.AddAction<FriendHeIsInSickAnim>();
        inSick.target = new FsmOwnerDefault();
        inSick.inSickAnim = Transition(state, "IN_SICK", "Sick");
        inSick.notInSickAnim = Transition(state, "NOT_SICK", "ToSick");
        // Adds a local route that applies only in Sick, leading to FocusSickHe. That state
        // finishes back into Sick rather than continuing to RunToFindMe.
        sick.AddTransition("OUT_BREAK_TO_FIND_ME", "FocusSickHe");
        State(fsm, "FocusSickHe", "Sick").AddAction<BeforeFocusFriendHe>().isSick = true;

        state = State(fsm, "FocusHe", "RunToFindMe", "OUT_BREAK_TO_FIND_ME");
        SetAIState(state, PetEnum.AIState.FindMeRest);
        state.AddAction<BeforeFocusFriendHe>().isSick = false;
        FsmState run = State(fsm, "RunToFindMe", "FindMeReached");
        Move(fsm, run, PetMoveMgr.MoveType.RunToFindMe);
        FsmState reached = State(fsm, "FindMeReached", null, "REACHED_FIND_ME");
        SetProperty(reached, owner, "FriendHeFindMeReached", (FsmBool)true);
        // Clicks lead to Hit only from these four states; in any other state PET_CLICK has no
        // route.
        foreach (FsmState hitFrom in new[] { idle, sick, run, reached })
        {
            hitFrom.AddTransition("PET_CLICK", "Hit");
        }

        // 摸摸 (MOMO): 做完被摸的动作再告知菜单 (MoMoEnd)
        WaitFinishAct(State(fsm, "MoMo", "MoMoEnd", "MOMO"), PetEnum.ActID.Stand2StandChild1, PetEnum.ActState.StandChild1);
        // Hit and MoMo both end in Free, which chooses between Sick and Idle.
        SetProperty(State(fsm, "MoMoEnd", "Free"), owner, "MoMoEnd", (FsmBool)true);

        state = State(fsm, "AwayOrClose", "Idle", "AWAY_OR_CLOSE_FRIEND_HE");
        SetAIState(state, PetEnum.AIState.Move);
        Move(fsm, state, PetMoveMgr.MoveType.AwayOrCloseFriendHe);

        AddSceneTrigger(fsm);
    }

    /// <summary>
    /// 待机 (events 进入); 其中点地 (OUT_TO_CLICKED_MOVE) 时走过去再回来待机
    /// </summary>
    static FsmState AddIdle(Fsm fsm, params string[] events)
    {
        FsmState idle = State(fsm, "Idle", null, events);
        SetAIState(idle, PetEnum.AIState.Rest);

        // A global event, so a tap on the ground interrupts any state; the move then finishes back
        // into Idle.
        FsmState state = State(fsm, "ClickedMove", "Idle", "OUT_TO_CLICKED_MOVE");
        SetAIState(state, PetEnum.AIState.ClickedMove);
        Move(fsm, state, PetMoveMgr.MoveType.ClickedMove);
        return idle;
    }

    /// <summary>
    /// 宠物自己判断出生病 (AIState, 加上 FSM 时取自宠物) 时发 TO_SICK
    /// </summary>
    static void JudgeSick(Fsm fsm, FsmState state)
    {
        IntSwitch2 judge = state.AddAction<IntSwitch2>();
        judge.intVariable = fsm.Variables.GetFsmInt("AIState");
        // Only the value Sick is tested, so every other AIState sends no event here.
        judge.compareTo = new FsmInt[] { (int)PetEnum.AIState.Sick };
        judge.sendEvent = new[] { new FsmEvent("TO_SICK") };
    }

    /// <summary>
    /// 生病 (TO_SICK): 换上生病的样子、播生病动作, 然后病着 (Sick), 点击宠物时请求治疗; 治好 (LEAVE_SICK): 恢复样子, 站起来后告知已离开生病
    /// </summary>
    static FsmState AddSick(Fsm fsm)
    {
        FsmState state = State(fsm, "ToSick", "Sick", "TO_SICK");
        SetAIState(state, PetEnum.AIState.Sick);
        state.AddAction<PetDoSick>().enterSick = true;
        state.AddAction<SetActAniAsTrigger>().enterID = PetEnum.ActID.Any2Sick;
        // Sick has no finishedTo; it is left only through an event such as LEAVE_SICK or
        // OUT_BREAK_TO_FIND_ME.
        FsmState sick = State(fsm, "Sick", null);
        sick.AddAction<PetSickClick>();

        state = State(fsm, "LeaveSick", "LeavedSick", "LEAVE_SICK");
        state.AddAction<PetDoSick>().enterSick = false;
        // Waits for Sick2Stand to enter MoveTree, at most ActMaxTime seconds, before LeavedSick
        // reports.
        WaitEnterActState wait = state.AddAction<WaitEnterActState>();
        wait.enterID = PetEnum.ActID.Sick2Stand;
        wait.stateName = PetEnum.ActState.MoveTree;
        wait.maxTime = ActMaxTime;
        State(fsm, "LeavedSick", "Idle").AddAction<PetLeavedSick>();
        return sick;
    }

    /// <summary>
    /// 场景触发: 开始时告知已准备好, 结束时恢复看的方式
    /// </summary>
    static void AddSceneTrigger(Fsm fsm)
    {
        FsmState state = State(fsm, "SceneTrigger", null, "SCENE_TRIGGER_BEGIN");
        SetAIState(state, PetEnum.AIState.SceneTriggerMake);
        state.AddAction<ReadySceneTrigger>();
        State(fsm, "SceneTriggerEnd", "Idle", "SCENE_TRIGGER_END").AddAction<SceneTriggerResetLook>();
    }

    /// <summary>
    /// 一个状态, 任何状态下收到 events 中的事件都进入它 (全局转换); 动作都完成时转到 finishedTo (为 null 时停在此状态)
    /// </summary>
    static FsmState State(Fsm fsm, string name, string finishedTo, params string[] events)
    {
        FsmState state = fsm.AddState(name);
        if (finishedTo != null)
        {
            // A state without finishedTo gets no FINISHED route and stays put after its actions
            // complete.
            state.AddTransition(FsmEvent.Finished.Name, finishedTo);
        }
        foreach (string e in events)
        {
            // Each event maps to this state from anywhere.
            fsm.AddGlobalTransition(e, name);
        }
        return state;
    }

    /// <summary>
    /// 让 state 中的动作发出的事件 eventName 转到 to
    /// </summary>
    static FsmEvent Transition(FsmState state, string eventName, string to)
    {
        state.AddTransition(eventName, to);
        // The returned event only carries the name; the action sends it, and the state matches it
        // to this route by that name.
        return new FsmEvent(eventName);
    }

    static void SetAIState(FsmState state, PetEnum.AIState aiState)
    {
        state.AddAction<SetPetAIState>().state = aiState;
    }

    /// <summary>
    /// 设宠物脚本 (YardPet/FriendPet) 供 FSM 设的属性
    /// </summary>
    static void SetProperty(FsmState state, ClientPet owner, string property, NamedVariable value)
    {
        // With setProperty set to true, the named property is set on the pet script (owner). The
        // property name must exist on that script's type.
        state.AddAction<SetPropertys>().targetProperty = new[]
        {
            new FsmProperty { TargetObject = new FsmObject { Value = owner }, PropertyName = property, Value = value, setProperty = true },
        };
    }

    /// <summary>
    /// 让宠物按 moveType 移动 (PetMoveMgr), 到达 (MoveFinished) 或超时后完成
    /// </summary>
    static SetMoveAndWaitFinish Move(Fsm fsm, FsmState state, PetMoveMgr.MoveType moveType)
    {
        SetMoveAndWaitFinish move = state.AddAction<SetMoveAndWaitFinish>();
        move.moveType = moveType;
        // Every move in one FSM shares the single MoveFinished flag declared in AddFSM.
        move.value = fsm.Variables.GetFsmBool("MoveFinished");
        move.maxTime = MoveMaxTime;
        return move;
    }

    /// <summary>
    /// 设动作 id, 等进入并播完 actState
    /// </summary>
    static void WaitFinishAct(FsmState state, PetEnum.ActID enterID, PetEnum.ActState actState)
    {
        WaitFinishActState wait = state.AddAction<WaitFinishActState>();
        wait.enterID = enterID;
        wait.stateName = actState;
        // Both the wait for the animation to enter and the wait for it to end are capped at
        // ActMaxTime (5 seconds).
        wait.maxTime = ActMaxTime;
    }

    /// <summary>
    /// 宠物已到饲养的位置, 可以开始这一次饲养
    /// </summary>
    static void RaiseReady(FsmState state, PetEnum.AIState aiState)
    {
        SetAIState(state, aiState);
        state.AddAction<CurRaiseReady>();
    }

    /// <summary>
    /// 告知界面播饲养效果, 宠物播完饲养的动作
    /// </summary>
    static void RaiseAnim(FsmState state, PetEnum.ActID enterID, PetEnum.ActState actState)
    {
        state.AddAction<ToPlayRaiseAnim>();
        WaitFinishAct(state, enterID, actState);
    }
}
