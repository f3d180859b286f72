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
        float len = from.magnitude * to.magnitude;
        if (len < 1e-6f)
        {
            return 0f;
        }
        float angle = (float)Math.Acos(Mathf.Clamp(Vector3.Dot(from, to) / len, -1f, 1f)) * Mathf.Rad2Deg;
        return Vector3.Cross(from, to).y < 0f ? -angle : angle;
    }

    /// <summary>
    /// 点是否在多边形 (按顺序的顶点) 之内, 只看水平面 (x, z)
    /// </summary>
    public static bool Contains(Vector3[] polygon, Vector3 point)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
        {
            Vector3 a = polygon[i];
            Vector3 b = polygon[j];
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
            return depthPos;
        }
        screenPos.z = camera.WorldToScreenPoint(depthPos).z;
        return camera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// 给宠物加上名为 fsmName 的 FSM: 声明游戏读写的变量, 建好各界面发来的事件所进入的状态
    /// (各状态用项目的动作回应界面: 准备好、动画播完、离开等); FSM 在宠物的 Start 时进入 Idle (好友模板先告知生病判断已做完)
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
        fsm.Variables.Add("MoveFinished", new FsmBool());

        ClientPet owner = pet.GetComponent<ClientPet>();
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
    /// 自家宠物: 隐藏、生病、升级、饲养 (喂食/喝水/梳洗/玩耍)、调教、收集、场景触发、引导
    /// </summary>
    static void BuildHome(Fsm fsm, ClientPet owner)
    {
        SetAIState(State(fsm, "Idle", null, "LEAVE_RAISE", "LEAVE_RAISE_PET", "OUT_LEAVE_INTERACTION", "OUT_LEAVE_AWARD", "COLLECT_END", "GAME_GUIDER_END"), PetEnum.AIState.Rest);

        FsmState state = State(fsm, "Hide", null, "TO_HIDE");
        SetAIState(state, PetEnum.AIState.None);
        state.AddAction<HidePetByScale>();
        SetProperty(State(fsm, "LeaveHide", "Idle", "LEAVE_HIDE"), owner, "Scale2Normal", (FsmBool)true);

        AddSick(fsm);

        State(fsm, "LevUpReady", null, "TO_PET_LEV_UP").AddAction<PetLevUpReady>();
        WaitFinishAct(State(fsm, "LevUp", null, "DO_PET_LEV_UP"), PetEnum.ActID.Stand2LevUp, PetEnum.ActState.LevUp);
        state = State(fsm, "LevUpEnd", "Idle", "END_PET_LEV_UP");
        PetLevUpEndJudge judge = state.AddAction<PetLevUpEndJudge>();
        judge.toFoodOrWater = Transition(state, "BACK_TO_FEED", "FeedReady");
        judge.toMood = Transition(state, "BACK_TO_PLAY", "PlayReady");
        judge.toClean = Transition(state, "BACK_TO_CLEAN", "CleanReady");
        judge.toTrainPet = Transition(state, "BACK_TO_TRAIN", "Train");
        judge.toSceneTriggerMake = Transition(state, "BACK_TO_SCENE_TRIGGER", "SceneTrigger");

        state = State(fsm, "RaiseReached", null, "WANT_TO_RAISE_PET", "REACHED_RAISE_PET");
        SetAIState(state, PetEnum.AIState.Interacte);
        state.AddAction<PetRunToRaiseReached>();
        RaiseReady(State(fsm, "FeedReady", null, "REACHED_FEED"), PetEnum.AIState.FoodOrWater);
        RaiseReady(State(fsm, "CleanReady", null, "WANT_TO_CLEAN"), PetEnum.AIState.Clean);
        RaiseReady(State(fsm, "PlayReady", null, "REACHED_PLAY"), PetEnum.AIState.Mood);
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
        state.AddAction<PetTrainReached>();
        SetAIState(State(fsm, "Award", null, "OUT_BREAK_TO_AWARD"), PetEnum.AIState.Interacte);

        state = State(fsm, "Collect", null, "COLLECT_BEGIN");
        SetAIState(state, PetEnum.AIState.None);
        state.AddAction<ToCollectTimeOutReached>();

        AddSceneTrigger(fsm);

        SetAIState(State(fsm, "Guider", null, "GAME_GUIDER_BEGIN"), PetEnum.AIState.None);
    }

    /// <summary>
    /// 好友家里的宠物 (PetData: 对方的或自己的): 开始时告知生病判断已做完; 对方的宠物被打到生病; 聚焦对方的宠物时让它来找我
    /// </summary>
    static void BuildFriend(Fsm fsm, ClientPet owner)
    {
        State(fsm, "Judge", "Idle").AddAction<FriendHeAfterJudgeSick>();
        SetAIState(State(fsm, "Idle", null, "SET_MY_FREE", "OUT_BREAK_TO_FREE"), PetEnum.AIState.Rest);

        AddSick(fsm);

        FsmState state = State(fsm, "FocusHe", "FindMeReached", "OUT_BREAK_TO_FIND_ME");
        SetAIState(state, PetEnum.AIState.FindMeRest);
        state.AddAction<BeforeFocusFriendHe>();
        SetProperty(State(fsm, "FindMeReached", null, "REACHED_FIND_ME"), owner, "FriendHeFindMeReached", (FsmBool)true);

        AddSceneTrigger(fsm);
    }

    /// <summary>
    /// 生病 (TO_SICK): 播生病动作, 点击宠物时请求治疗; 治好 (LEAVE_SICK): 站起来后告知已离开生病
    /// </summary>
    static void AddSick(Fsm fsm)
    {
        FsmState state = State(fsm, "Sick", null, "TO_SICK");
        SetAIState(state, PetEnum.AIState.Sick);
        SetActAniAsTrigger act = state.AddAction<SetActAniAsTrigger>();
        act.enterID = PetEnum.ActID.Any2Sick;
        state.AddAction<PetSickClick>();

        WaitEnterActState wait = State(fsm, "LeaveSick", "LeavedSick", "LEAVE_SICK").AddAction<WaitEnterActState>();
        wait.enterID = PetEnum.ActID.Sick2Stand;
        wait.stateName = PetEnum.ActState.MoveTree;
        wait.maxTime = ActMaxTime;
        State(fsm, "LeavedSick", "Idle").AddAction<PetLeavedSick>();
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
            state.AddTransition(FsmEvent.Finished.Name, finishedTo);
        }
        foreach (string e in events)
        {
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
        state.AddAction<SetPropertys>().targetProperty = new[]
        {
            new FsmProperty { TargetObject = new FsmObject { Value = owner }, PropertyName = property, Value = value, setProperty = true },
        };
    }

    /// <summary>
    /// 设动作 id, 等进入并播完 actState
    /// </summary>
    static void WaitFinishAct(FsmState state, PetEnum.ActID enterID, PetEnum.ActState actState)
    {
        WaitFinishActState wait = state.AddAction<WaitFinishActState>();
        wait.enterID = enterID;
        wait.stateName = actState;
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
