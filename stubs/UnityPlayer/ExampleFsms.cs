// Example FSMs for the player's `fsm NAME PATH` command: a few short FSMs built in code from the
// game's own PlayMaker actions (HutongGames.PlayMaker.Actions), one for each group of pet actions,
// run on an object of the running game (the pet, or any other object). Each prints the states it
// enters and the events sent to it. Without the pets' animator controllers (art), an animator enters
// only the states of the moves the engine stand-in keeps (the home show, the walk, the jump and the
// pounce in and out of it); waits for other states end by their timeouts here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace UnityPlayer
{
    public static class ExampleFsms
    {
        static readonly Dictionary<string, Action<Fsm, GameObject>> builders = new Dictionary<string, Action<Fsm, GameObject>>
        {
            { "flow", FlowFsm },            // J120
            { "animation", AnimationFsm },  // J121
            { "raise", RaiseFsm },          // J122
            { "sickness", SicknessFsm },    // J123
            { "touch", TouchFsm },          // J124
            { "camera", CameraFsm },        // J125
        };

        /// <summary>The names Build takes (the job ids J120-J125 are taken too, in this order).</summary>
        public static readonly string[] Names = { "flow", "animation", "raise", "sickness", "touch", "camera" };

        /// <summary>Adds the example FSM of that name (or job id) to the target, printing each state entered and
        /// event sent to output (standard output if none); it starts on the target's next frame. Null for an unknown name.</summary>
        public static PlayMakerFSM Build(string name, GameObject target, TextWriter output = null)
        {
            int job = Array.IndexOf(new[] { "J120", "J121", "J122", "J123", "J124", "J125" }, name.ToUpperInvariant());
            if (job >= 0) name = Names[job];
            Action<Fsm, GameObject> build;
            if (!builders.TryGetValue(name, out build)) return null;

            PlayMakerFSM pm = target.AddComponent<PlayMakerFSM>();
            Fsm fsm = pm.Fsm;
            fsm.Name = name;
            TextWriter log = output ?? Console.Out;
            Fsm.StateEntered += (f, state) => { if (f == fsm) log.WriteLine(Line(name, "state " + state)); };
            Fsm.EventSent += (f, evt) => { if (f == fsm) log.WriteLine(Line(name, "event " + evt)); };
            build(fsm, target);
            return pm;
        }

        static string Line(string name, string what)
        {
            return "fsm " + name + ": " + what + " (" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s)";
        }

        /// <summary>Flow: a platform event, storing, picking and finding objects (the found one's layer set through a
        /// property path), the voice parameter read, an int switch that changes its variable, a grid switch, a weighted random event, a bool
        /// wait ending on its timeout, a time compare, the same compare that also waits for the end of the animator's clip (at once
        /// on an object without an animator), and a break on the switched variable.</summary>
        static void FlowFsm(Fsm fsm, GameObject target)
        {
            FsmInt choice = fsm.Variables.Add("Choice", (FsmInt)2);
            FsmFloat startTime = fsm.Variables.Add("StartTime", (FsmFloat)Time.realtimeSinceStartup);

            State(fsm, "Start", "ANDROID", "Store").AddAction<PlatformEvent>().androidEvent = new FsmEvent("ANDROID");

            FsmState state = State(fsm, "Store", FsmEvent.Finished.Name, "Switch");
            StoreGameObject store = state.AddAction<StoreGameObject>();
            store.gameObject = new FsmGameObject { Value = target };
            store.store = fsm.Variables.Add("Self", new FsmGameObject());
            RandTarget rand = state.AddAction<RandTarget>();
            GameObject other = target.transform.parent != null ? target.transform.parent.gameObject : target;
            rand.selectedGameObjects = new[] { new FsmGameObject { Value = target }, new FsmGameObject { Value = other } };
            rand.store = fsm.Variables.Add("Picked", new FsmGameObject());
            FindAndGetComponent find = state.AddAction<FindAndGetComponent>();
            find.objectName = target.name;
            find.storeComponent = fsm.Variables.Add("Found", new FsmObject { ObjectType = typeof(Transform) });
            state.AddAction<StrToIntValue>().strVariable = fsm.Variables.Add("Voice", new FsmString());
            state.AddAction<SetPropertys>().targetProperty = new[]
            {
                new FsmProperty { TargetObject = find.storeComponent, PropertyName = "gameObject.layer", Value = (FsmInt)target.layer, setProperty = true },
            };

            IntSwitch2 intSwitch = State(fsm, "Switch", "ONE", "Start", "TWO", "Grid").AddAction<IntSwitch2>();
            intSwitch.intVariable = choice;
            intSwitch.compareTo = new FsmInt[] { 1, 2 };
            intSwitch.sendEvent = new[] { new FsmEvent("ONE"), new FsmEvent("TWO") };
            intSwitch.changeValueTo = 0;

            SwitchCaseCtr grid = State(fsm, "Grid", "UP_RIGHT", "Random").AddAction<SwitchCaseCtr>();
            grid.XX = 1;
            grid.YY = 1;
            grid.sendEvent[5] = new FsmEvent("UP_RIGHT");

            SendRandomEvent3 random = State(fsm, "Random", "LEFT", "Start", "RIGHT", "Wait").AddAction<SendRandomEvent3>();
            random.events = new[] { new FsmEvent("LEFT"), new FsmEvent("RIGHT") };
            random.weights = new[]
            {
                new CompoundArray_Weight_Repeat { weight = 0, repeat = true },
                new CompoundArray_Weight_Repeat { weight = 1, repeat = true },
            };

            WaitBool wait = State(fsm, "Wait", FsmEvent.Finished.Name, "Timer").AddAction<WaitBool>();
            wait.m_Target = fsm.Variables.Add("Done", (FsmBool)false);
            wait.checkValue = true;
            wait.maxTime = 1f;

            TimeValueCompare timer = State(fsm, "Timer", "TIME_OVER", "ClipEnd").AddAction<TimeValueCompare>();
            timer.floatVariable = startTime;
            timer.compareValue = 1f;
            timer.timeOverEvent = new FsmEvent("TIME_OVER");

            TimeValueCompareAndWaitStateEnd clipEnd = State(fsm, "ClipEnd", "TIME_OVER", "Break", FsmEvent.Finished.Name, "Break")
                .AddAction<TimeValueCompareAndWaitStateEnd>();
            clipEnd.floatVariable = startTime;
            clipEnd.compareValue = 2f;
            clipEnd.timeOverEvent = new FsmEvent("TIME_OVER");

            CheckBreak check = State(fsm, "Break", "BREAK", "End").AddAction<CheckBreak>();
            check.checkPara = choice;
            check.checkValue = new FsmInt[] { 0 };
            check.sendEvent = new FsmEvent("BREAK");

            fsm.AddState("End");
        }

        /// <summary>Animation: act ids set as triggers, a child state's settings, a weighted random act (the jump), a wait for the
        /// animator to enter the jump, a wait for it to leave the jump while the pet is broken out of it back to its walk, an act
        /// set as trigger that changes to another after two frames (the pounce, then the jump), a wait for the jump that sets the
        /// pounce back, the pet broken out of that to the jump again, a wait for the current clip to end, the pet hidden by its
        /// scale and shown again (a home pet only), an int set as trigger.</summary>
        static void AnimationFsm(Fsm fsm, GameObject target)
        {
            if (target.GetComponent<Animator>() == null) target.AddComponent<Animator>();
            foreach (string name in new[] { "C_enter_enterID", "C_enter_stateName", "C_enter_finishAudioID", "C_child_finishID", "C_click_enterID", "C_click_stateName" })
                fsm.Variables.Add(name, new FsmInt());
            fsm.Variables.Add("C_back_eventName", new FsmString());

            SetActAniAsTrigger trigger = State(fsm, "Trigger", FsmEvent.Finished.Name, "Child").AddAction<SetActAniAsTrigger>();
            trigger.enterID = PetEnum.ActID.Stand2Sit;
            trigger.finishID = PetEnum.ActID.Empty;

            SetChildState child = State(fsm, "Child", FsmEvent.Finished.Name, "Random").AddAction<SetChildState>();
            child.enter_stateName = PetEnum.ActState.Sit;
            child.enter_enterID = PetEnum.ActID.Stand2Sit;
            child.child_finishID = PetEnum.ActID.SitChild12Sit;
            child.click_enterID = PetEnum.ActID.Sit2SitChild1;
            child.click_stateName = PetEnum.ActState.SitChild1;
            child.back_eventName = "BACK_TO_SIT";

            RandomActAni random = State(fsm, "Random", FsmEvent.Finished.Name, "WaitEnter").AddAction<RandomActAni>();
            random.values = new[] { PetEnum.ActID.Jump };
            random.sets = new[] { new RandomAudioSet() };

            WaitEnterActState enter = State(fsm, "WaitEnter", "ENTERED", "WaitFinish", "TIMEOUT", "AnimEnd").AddAction<WaitEnterActState>();
            enter.enterID = PetEnum.ActID.Jump;
            enter.stateName = PetEnum.ActState.Jump;
            enter.maxTime = 1.5f;
            enter.sendEvent = new FsmEvent("ENTERED");
            enter.timeOutEvent = new FsmEvent("TIMEOUT");

            FsmState state = State(fsm, "WaitFinish", FsmEvent.Finished.Name, "Pounce");
            WaitFinishActState finish = state.AddAction<WaitFinishActState>();
            finish.stateName = PetEnum.ActState.Jump;
            finish.maxTime = 3f;
            BreakStateToMoveTree toWalk = state.AddAction<BreakStateToMoveTree>();
            toWalk.maxTime = 3f;

            SetActAniAsTrigger2 pounce = State(fsm, "Pounce", FsmEvent.Finished.Name, "WaitJump").AddAction<SetActAniAsTrigger2>();
            pounce.enterID = (int)PetEnum.ActID.Stand2Pounce;
            pounce.finishID = (int)PetEnum.ActID.Jump;

            WaitEnterActState2 jump = State(fsm, "WaitJump", "ENTERED", "ToJump", "TIMEOUT", "AnimEnd").AddAction<WaitEnterActState2>();
            jump.stateName = (int)PetEnum.ActState.Jump;
            jump.finishID = (int)PetEnum.ActID.Pounce2Stand;
            jump.maxTime = 1.5f;
            jump.sendEvent = new FsmEvent("ENTERED");
            jump.timeOutEvent = new FsmEvent("TIMEOUT");

            BreakStateToJump toJump = State(fsm, "ToJump", "JUMPED", "AnimEnd", "TIMEOUT", "AnimEnd").AddAction<BreakStateToJump>();
            toJump.maxTime = 3f;
            toJump.sendEvent = new FsmEvent("JUMPED");
            toJump.timeOutEvent = new FsmEvent("TIMEOUT");

            State(fsm, "AnimEnd", FsmEvent.Finished.Name, "Hide").AddAction<WaitAnimFinish>();

            // Only a home pet is shown again (by its own Scale2Normal), so only a home pet is hidden.
            YardPet homePet = PetOf(target) as YardPet;
            State(fsm, "Hide", FsmEvent.Finished.Name, "Show").AddAction<HidePetByScale>().target = Owner(homePet);
            State(fsm, "Show", FsmEvent.Finished.Name, "Back").AddAction<SetPropertys>().targetProperty = new[]
            {
                new FsmProperty { TargetObject = new FsmObject { Value = homePet }, PropertyName = "Scale2Normal", Value = (FsmBool)true, setProperty = true },
            };

            SetAnimatorIntAsTrigger back = State(fsm, "Back", FsmEvent.Finished.Name, "End").AddAction<SetAnimatorIntAsTrigger>();
            back.parameter = "ActID";
            back.Value = (int)PetEnum.ActID.Move;
            back.backValue = (int)PetEnum.ActID.Empty;

            fsm.AddState("End");
        }

        /// <summary>Raise, train, missions: the level-up end judge choosing feeding from AIState, then the replies the
        /// raise, level-up, collect and train screens wait for, and a train mission reached once the train screen shows its task.</summary>
        static void RaiseFsm(Fsm fsm, GameObject target)
        {
            fsm.Variables.Add("PetData", (FsmInt)(int)PetEnum.PetType.HomePet);
            fsm.Variables.Add("AIState", (FsmInt)(int)PetEnum.AIState.FoodOrWater);

            PetLevUpEndJudge judge = State(fsm, "Judge", "FEED", "Ready", "IDLE", "End").AddAction<PetLevUpEndJudge>();
            judge.toFoodOrWater = new FsmEvent("FEED");
            judge.toIdle = new FsmEvent("IDLE");

            FsmState state = State(fsm, "Ready", FsmEvent.Finished.Name, "Anim");
            state.AddAction<PetRunToRaiseReached>();
            state.AddAction<CurRaiseReady>();
            state.AddAction<PetLevUpReady>();

            state = State(fsm, "Anim", FsmEvent.Finished.Name, "Finish");
            state.AddAction<ToPlayRaiseAnim>();
            state.AddAction<PlayCleanAudio>();
            state.AddAction<WaitAnimFinish>();

            state = State(fsm, "Finish", FsmEvent.Finished.Name, "Train");
            state.AddAction<RaiseAnimFinish>();
            state.AddAction<RaiseFinish>();
            state.AddAction<ToCollectTimeOutReached>();

            // The train screen shows a task 3 seconds after the pet has reached its training: the mission waits for it (counted
            // from the start, as the FSM runs up to here in its first frame).
            state = State(fsm, "Train", "TASK_SHOWN", "Mission");
            state.AddAction<PetTrainReached>();
            TimeValueCompare shown = state.AddAction<TimeValueCompare>();
            shown.floatVariable = fsm.Variables.Add("ReachedTime", (FsmFloat)Time.realtimeSinceStartup);
            shown.compareValue = 4f;
            shown.everyFrame = true;
            shown.timeOverEvent = new FsmEvent("TASK_SHOWN");

            ReachPetMission mission = State(fsm, "Mission", "MISSION", "Special").AddAction<ReachPetMission>();
            mission.m_TrainType = proto.TRAIN_ATTR.TRAIN_ATTR_HP;
            mission.sendEvent = new FsmEvent("MISSION");

            ReachPetMissionSpecial special = State(fsm, "Special", "DONE", "End").AddAction<ReachPetMissionSpecial>();
            special.m_TrainType = PetEnum.SpecialTrain.LeftSide;
            special.sendEvent = new FsmEvent("DONE");

            fsm.AddState("End");
        }

        /// <summary>Sickness and friend visits: the hit settings, the pet made sick (its sick look) and waiting for a
        /// click on it (a click on the home pet asks to cure it) until cured after 3 seconds, the cure told, then the
        /// sickness judged (on a friend's pet: whether it is in its sick animation) and the friend's pet focused (on a
        /// friend's pet: with the friend camera).</summary>
        static void SicknessFsm(Fsm fsm, GameObject target)
        {
            ClientPet pet = PetOf(target);
            PetEnum.PetType petType = pet is YardPet ? PetEnum.PetType.HomePet : pet is FriendPet ? PetEnum.PetType.FriendHe : PetEnum.PetType.None;
            fsm.Variables.Add("PetData", (FsmInt)(int)petType);
            foreach (string name in new[] { "H_click1_id", "H_click1_state", "H_click1_score", "H_click1_id_2_click1_id", "H_click2_id", "H_click2_state",
                "H_click2_score", "H_click2_id_2_click2_id", "H_click3_id", "H_click3_state", "H_click_to_id" })
                fsm.Variables.Add(name, new FsmInt());
            fsm.Variables.Add("H_back_eventName", new FsmString());

            SetHitState hit = State(fsm, "Hit", FsmEvent.Finished.Name, "Sick").AddAction<SetHitState>();
            hit.click1_id = PetEnum.ActID.HitStand1;
            hit.click1_state = PetEnum.ActState.HitStand1;
            hit.click1_score = 1;
            hit.click2_id = PetEnum.ActID.HitStand2;
            hit.click2_state = PetEnum.ActState.HitStand2;
            hit.click2_score = 2;
            hit.click3_id = PetEnum.ActID.HitStand3;
            hit.click3_state = PetEnum.ActState.HitStand3;
            hit.click_to_id = PetEnum.ActID.Any2Sick;
            hit.back_eventName = "BACK_TO_STAND";

            FsmState state = State(fsm, "Sick", "CURED", "Leaved");
            PetDoSick sick = state.AddAction<PetDoSick>();
            sick.gameObject = Owner(pet);
            sick.enterSick = true;
            state.AddAction<PetSickClick>();
            TimeValueCompare cured = state.AddAction<TimeValueCompare>();
            cured.floatVariable = fsm.Variables.Add("SickSince", (FsmFloat)Time.realtimeSinceStartup);
            cured.compareValue = 3f;
            cured.everyFrame = true;
            cured.timeOverEvent = new FsmEvent("CURED");

            state = State(fsm, "Leaved", FsmEvent.Finished.Name, "Friend");
            PetDoSick leave = state.AddAction<PetDoSick>();
            leave.gameObject = Owner(pet);
            leave.enterSick = false;
            state.AddAction<PetLeavedSick>();

            // The friend visit's actions look for a FriendPet on their target: given only a friend's pet.
            FriendPet friendPet = pet as FriendPet;
            state = State(fsm, "Friend", "IN_SICK", "FocusSick", "NOT_SICK", "Focus");
            state.AddAction<FriendHeAfterJudgeSick>();
            FriendHeIsInSickAnim inSick = state.AddAction<FriendHeIsInSickAnim>();
            inSick.target = Owner(friendPet);
            inSick.inSickAnim = new FsmEvent("IN_SICK");
            inSick.notInSickAnim = new FsmEvent("NOT_SICK");

            state = State(fsm, "Focus", FsmEvent.Finished.Name, "End");
            state.AddAction<BeforeFocusFriendHe>().isSick = false;
            SetFriendPetCamera camera = state.AddAction<SetFriendPetCamera>();
            camera.pet = Owner(friendPet);
            camera.target = Owner(UnityEngine.Object.FindObjectOfType<FreeCameraFriend>());
            camera.cameraType = FreeCamera.CameraType.PetPlaySelf;

            State(fsm, "FocusSick", FsmEvent.Finished.Name, "End").AddAction<BeforeFocusFriendHe>().isSick = true;

            fsm.AddState("End");
        }

        /// <summary>Touch and interaction: AI state, colliders and the home show judged, then touches on the pet judged while
        /// the petted sound loops (a tap on the head: the home UI asked and the pet looking at the click; on the body: the pet
        /// looking at it; a press held on the body: the pet dragged while it is held) until 5 seconds pass without a touch;
        /// then the pet sent walking and back to rest.</summary>
        static void TouchFsm(Fsm fsm, GameObject target)
        {
            ClientPet pet = PetOf(target);
            foreach (string name in new[] { "PetData", "AIState", "AIStateLast" }) fsm.Variables.Add(name, new FsmInt());
            foreach (string name in new[] { "ModuleEnterTime", "ModuleEnterTime1", "DragPetWorldY", "DragPetLocalY" }) fsm.Variables.Add(name, new FsmFloat());
            fsm.GetFsmInt("PetData").Value = (int)PetEnum.PetType.HomePet;
            FsmInt refresh = fsm.Variables.Add("RefreshFlag", new FsmInt());

            FsmState state = State(fsm, "Idle", FsmEvent.Finished.Name, "Touch");
            state.AddAction<SetPetAIState>().state = PetEnum.AIState.Rest;
            SetInteractionTimeRefresh both = state.AddAction<SetInteractionTimeRefresh>();
            both.intVariable = refresh;
            both.type = RefreshInteractionTime.RefreshType.Both;
            state.AddAction<ColliderEnable>().enabeldCollider = true;
            state.AddAction<AllColliderEnable>().enabledCollider = true;
            state.AddAction<StopClickEffect>();
            state.AddAction<PetSetGuideAct>().value = (int)PetEnum.ActID.Empty;
            state.AddAction<PetJudgeHomeShow>().maxTime = 10f;

            state = State(fsm, "Touch", "HEAD", "Head", "BODY", "Body", "PRESS", "Drag", "TIME_OUT", "Walk");
            state.AddAction<SetPetAIState>().state = PetEnum.AIState.Interacte;
            state.AddAction<RefreshInteractionTime>().UseFlag = refresh;
            PetInteractiveClickAndPressJudge judge = state.AddAction<PetInteractiveClickAndPressJudge>();
            judge.clickHead = new FsmEvent("HEAD");
            judge.clickBody = new FsmEvent("BODY");
            state.AddAction<PressJudge>().pressBody = new FsmEvent("PRESS");
            PlayPetAudioLoop petted = state.AddAction<PlayPetAudioLoop>();
            petted.target = Owner(pet);
            petted.audioID = PetEnum.AudioID.StandChild1;
            TimeValueCompare timeOut = state.AddAction<TimeValueCompare>();
            timeOut.floatVariable = fsm.Variables.GetFsmFloat("ModuleEnterTime");
            timeOut.compareValue = 5f;
            timeOut.everyFrame = true;
            timeOut.timeOverEvent = new FsmEvent("TIME_OUT");

            state = State(fsm, "Head", FsmEvent.Finished.Name, "Touch");
            state.AddAction<PetFSMClickUI>().val = PetEnum.FSMClickUI.Mood;
            Look(state, pet, refresh);

            Look(State(fsm, "Body", FsmEvent.Finished.Name, "Touch"), pet, refresh);

            state = State(fsm, "Drag", "DROPPED", "Touch", FsmEvent.Finished.Name, "Touch");
            DragPet drag = state.AddAction<DragPet>();
            drag.target = Owner(pet);
            drag.finishEvent = new FsmEvent("DROPPED");
            RefreshOnReturn(state, refresh);

            state = State(fsm, "Walk", FsmEvent.Finished.Name, "Rest");
            SetMoveAndWaitFinish walk = state.AddAction<SetMoveAndWaitFinish>();
            walk.moveType = PetMoveMgr.MoveType.WalkRandom;
            walk.value = fsm.Variables.Add("MoveFinished", new FsmBool());
            walk.maxTime = 5f;

            State(fsm, "Rest").AddAction<SetPetAIState>().state = PetEnum.AIState.Rest;
        }

        // The pet looks at the click, then Touch is entered again.
        static void Look(FsmState state, ClientPet pet, FsmInt refresh)
        {
            JudgeClickAction look = state.AddAction<JudgeClickAction>();
            look.target = Owner(pet);
            look.isRefuse = false;
            RefreshOnReturn(state, refresh);
        }

        /// <summary>
        /// The touch example's press: PetInteractiveClickAndPressJudge takes a release on the part pressed within its 10 frames
        /// for a click and leaves a longer press. This hands a press on the body on while it is held, once it is no click
        /// (held past those frames, or moved off its point as a tap on the scene must not be), so that DragPet, which
        /// follows the held button, gets it.
        /// </summary>
        public class PressJudge : FsmStateAction
        {
            const float ClickFrames = 10f;
            public FsmEvent pressBody;
            bool onBody;
            float downTime;
            Vector3 downPos;

            public override void OnEnter() { onBody = false; }

            public override void OnUpdate()
            {
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    downTime = Time.realtimeSinceStartup;
                    downPos = melbeVo.UIHelper.GetClickPos();
                    onBody = Physics.Raycast(Camera.main.ScreenPointToRay(downPos), out hit, 100, 1 << LayerMask.NameToLayer(PetEnum.PetLayer))
                        && hit.collider.tag == "PetBody";
                }
                else if (!Input.GetMouseButton(0)) onBody = false;
                else if (onBody && (Time.realtimeSinceStartup - downTime > ClickFrames * Time.deltaTime
                    || !melbeVo.RoomMap.Vector3Equal(melbeVo.UIHelper.GetClickPos(), downPos, 10f)))
                {
                    onBody = false;
                    Fsm.Event(pressBody);
                }
            }
        }

        // Touch starts its time-out again when it is entered from here.
        static void RefreshOnReturn(FsmState state, FsmInt refresh)
        {
            SetInteractionTimeRefresh total = state.AddAction<SetInteractionTimeRefresh>();
            total.intVariable = refresh;
            total.type = RefreshInteractionTime.RefreshType.Total;
        }

        /// <summary>Camera, look, effects: a scene trigger made ready and the home camera set to follow the pet, the pet
        /// looking at the camera with an effect played on it each second (on another object: a property set each second)
        /// for 3 seconds, then the pet's look reset and recovered.</summary>
        static void CameraFsm(Fsm fsm, GameObject target)
        {
            fsm.Variables.Add("AIState", new FsmInt());

            FsmState state = State(fsm, "Ready", FsmEvent.Finished.Name, "Effect");
            state.AddAction<ReadySceneTrigger>();
            SetPetCamera camera = state.AddAction<SetPetCamera>();
            camera.target = Owner(UnityEngine.Object.FindObjectOfType<FreeCamera>());
            camera.cameraType = FreeCamera.CameraType.PetPlaySelf;

            ClientPet pet = PetOf(target);
            state = State(fsm, "Effect", "RESET", "Reset");
            SetPetLook look = state.AddAction<SetPetLook>();
            look.target = Owner(pet);
            look.lookType = LookType.Camera;
            look.lookBoundaryMode = LookBoundaryMode.Keep;
            SetPetEffect effect = state.AddAction<SetPetEffect>();
            effect.targetProperty = pet != null
                ? new FsmProperty { TargetObject = new FsmObject { Value = pet }, PropertyName = "PlayEffect", Value = (FsmString)"yun", setProperty = true }
                : new FsmProperty { TargetObject = new FsmObject { Value = target.GetComponent<PlayMakerFSM>() }, PropertyName = "enabled", Value = (FsmBool)true, setProperty = true };
            effect.playInterval = 1f;
            TimeValueCompare reset = state.AddAction<TimeValueCompare>();
            reset.floatVariable = fsm.Variables.Add("StartTime", (FsmFloat)Time.realtimeSinceStartup);
            reset.compareValue = 3f;
            reset.everyFrame = true;
            reset.timeOverEvent = new FsmEvent("RESET");

            state = State(fsm, "Reset", FsmEvent.Finished.Name, "End");
            state.AddAction<SceneTriggerResetLook>();
            state.AddAction<RecoverPetLook>().target = Owner(pet);

            fsm.AddState("End");
        }

        /// <summary>The pet script on the target, if it is a pet. (The pets' actions look for the home pet's script, then the
        /// friend's; on a placeholder object the engine stand-in would add the one looked for, so they are given the pet only.)</summary>
        static ClientPet PetOf(GameObject target)
        {
            ClientPet[] pets = target.GetComponents<ClientPet>();
            return pets.Length > 0 ? pets[0] : null;
        }

        /// <summary>The object a component is on, as an action's target (none: no target, the action skips its work).</summary>
        static FsmOwnerDefault Owner(Component component)
        {
            return new FsmOwnerDefault { GameObject = new FsmGameObject { Value = component != null ? component.gameObject : null } };
        }

        /// <summary>A state, with the events (event name, then the state it leads to) that lead out of it.</summary>
        static FsmState State(Fsm fsm, string name, params string[] transitions)
        {
            FsmState state = fsm.AddState(name);
            for (int i = 0; i + 1 < transitions.Length; i += 2) state.AddTransition(transitions[i], transitions[i + 1]);
            return state;
        }
    }
}
