/*
 * Runs the new-player guide as a chain of guider records, each holding a sequence of story steps
 * followed by a sequence of UI steps, loaded by id from DataBase. CheckGuider enters a guider
 * through LoadGuider. RefreshStep turns the current story or UI id into the active step, or moves
 * on to the guider's nextID once both run out. FinishStep advances to the step's nextID and calls
 * RefreshStep again. The static flags and the inst singleton let other code ask whether a given UI
 * step is active. A pet-training event handler also turns the trained attribute and the pet's last
 * pose into an arrow direction, which it broadcasts to the guide UI.
 */
using UnityEngine;
using System.Collections.Generic;

namespace melbeVo
{
    public class GameGuiderMgr
    {
        public const string m_PetTrainJudgeID = "10006";

        public string guiderID;				//guiderID
        public string storyID;					//剧情ID
        public string uiID;						//UIID
        public GameGuiderVO guiderVO;			//新手引导vo
        public GameGuiderStoryVO storyVO;		//剧情vo
        public GameGuiderUIVO uiVO;				//UIvo
        /// <summary>
        /// None means no step is active; Story and UI say which VO field (storyVO or uiVO) is
        /// currently in use.
        /// </summary>
        public GameGuiderState state;			//当前步骤状态
        public string cameraName;				//摄像机名称

        /// <summary>
        /// Set true only by LoadGuider on a successful load and false only by Clean, so it stays
        /// true across steps and across chained guiders.
        /// </summary>
        public static bool m_InGuider;//是否在新手引导中
        /// <summary>
        /// Taken from the loaded guider's toServer flag; Clean does not reset it, so it keeps the
        /// last loaded guider's value after the guide ends.
        /// </summary>
        public static bool m_CurIsServerGuider;//当前是否是服务器控制新手引导

        public static GameGuiderMgr inst;		//新手引导管理类单例
        /// <summary>
        /// The newest instance replaces inst. Its event subscription is made before Clean, so the
        /// handler is in place even while no guider is loaded.
        /// </summary>
        public GameGuiderMgr()
	    {
	        inst = this;
	        AddEvents();
	        Clean();
	    }

        public enum PetTrainJudgeAct
        {
            UP,
            STAND,
            SIT,
            DOWN,
            LAY,
            LEFT_SIDE,
            RIGHT_SIDE,
        }

        /// <summary>
        /// Static, so the pose carries over between arrow events; each handled event overwrites it
        /// at the end with the pose implied by the attribute just trained.
        /// </summary>
        public static PetTrainJudgeAct m_LastAct = PetTrainJudgeAct.STAND;//上次说话时，宝宝的状态

        /// <summary>
        /// True only while a guide is running, no story step is pending and the current UI step id
        /// equals id; a guider with both kinds of step reports false until its story chain is
        /// finished.
        /// </summary>
        public static bool IsUIGameGuider(string id)
        {
            if (string.IsNullOrEmpty(id))
                return false;

            if (!m_InGuider || inst == null)
                return false;

            if (!string.IsNullOrEmpty(inst.storyID))
                return false;

            if (string.IsNullOrEmpty(inst.uiID))
                return false;

            if (!inst.uiID.Equals(id))
                return false;

            return true;
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object, not at a predictable point, so
        /// inst and the event subscription can outlive the last explicit use.
        /// </summary>
        ~GameGuiderMgr()
        {
            inst = null;
            RemoveEvents();
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        private void Clean()
        {
            // Resets every per-step field and m_InGuider; m_CurIsServerGuider and m_LastAct are
            // left as they were.
            guiderID = string.Empty;
            storyID = string.Empty;
            uiID = string.Empty;
            guiderVO = null;
            storyVO = null;
            uiVO = null;
            state = GameGuiderState.None;
            cameraName = string.Empty;

            m_InGuider = false;

            DebugTool.LogOrange("Set Not InGuider");
        }

        /// <summary>
        /// 检测跳过指定等级的引导
        /// </summary>
        public bool CheckGuider(int lev, string id)
        {
            // A false result means no guider record exists for the computed id, and any guide that
            // was in progress has been cleared.
            return LoadGuider(GameGuiderMediator.GetGuiderID(lev, id));
        }

        /// <summary>
        /// 读取指定引导
        /// </summary>
        private bool LoadGuider(string guider_id)
        {
            //判断数据库是否存在
            if (!DataBase.HasData<GameGuiderVO>(guider_id.ToString()))
            {
                // A missing record ends the current guide instead of keeping it, which also stops
                // a nextID chain that points at an absent id.
                Clean();
                return false;
            }
            else
            {
                guiderVO = DataBase.GetData<GameGuiderVO>(guider_id.ToString());

                // The mediator is told about server-controlled guiders before the local fields are
                // filled in.
                if (guiderVO.toServer == 1)
                {
                    GameGuiderMediator.SetServerGuiderState(guider_id);
                }

                guiderID = guider_id;
                storyID = guiderVO.stroryID;
                uiID = guiderVO.UIID;
                cameraName = guiderVO.cameraName;
                m_InGuider = true;
                m_CurIsServerGuider = (guiderVO.toServer == 1);
                DebugTool.LogOrange("Set InGuider");

                // Resolves the first step at once, and this can recurse through nextID back into
                // LoadGuider when the guider has neither a story nor a UI id.
                RefreshStep();
                return true;
            }
        }

        /// <summary>
        /// 刷新当前步骤
        /// </summary>
        public void RefreshStep()
        {
            // Story steps take precedence over UI steps; UI steps start only after FinishStep has
            // emptied storyID.
            if (!string.IsNullOrEmpty(storyID))
            {
                //剧情引导
                storyVO = DataBase.GetData<GameGuiderStoryVO>(storyID.ToString());
                if (storyVO != null)
                {
                    state = GameGuiderState.Story;
                }
                else
                {
                    // An id with no matching record ends the whole guide instead of skipping the
                    // step.
                    Clean();
                }
            }
            else if (!string.IsNullOrEmpty(uiID))
            {
                //UI引导
                uiVO = DataBase.GetData<GameGuiderUIVO>(uiID.ToString());
                if (uiVO != null)
                {
                    state = GameGuiderState.UI;
                    // A step without its own camera keeps whatever cameraName is already set,
                    // which may be the guider's or a previous UI step's.
                    if (!string.IsNullOrEmpty(uiVO.cameraName))
                        cameraName = uiVO.cameraName;
                }
                else
                {
                    Clean();
                }
            }
            else if (guiderVO != null)
            {
                // Chained guiders: for example, guider A with empty story and UI ids and nextID B
                // loads B, and B's first step becomes active within the same call.
                if (!string.IsNullOrEmpty(guiderVO.nextID))
                {
                    LoadGuider(guiderVO.nextID);
                }
                else
                {
                    
                    // At the end of a server-controlled chain, the server guider state is cleared
                    // only when the mediator reports no current guider id.
                    if (string.IsNullOrEmpty(GameGuiderMediator.CurGuiderID()) && guiderVO.toServer == 1)
                        GameGuiderMediator.SetServerGuiderState(string.Empty);
                   
                    Clean();
                }
            }
        }

        /// <summary>
        /// 完成当前并进入下一步
        /// </summary>
        public void FinishStep()
        {
            // With state None, only RefreshStep runs, which can still pick up a pending story, UI
            // step or next guider.
            switch (state)
            {
                case GameGuiderState.None:
                    break;
                case GameGuiderState.Story:
                    if (storyVO != null)
                    {
                        // An empty nextID leaves storyID empty, so RefreshStep falls through to
                        // the UI step or the next guider.
                        storyID = storyVO.nextID;
                    }
                    else
                    {
                        storyID = string.Empty;
                    }
                    break;
                case GameGuiderState.UI:
                    if (uiVO != null)
                    {
                        uiID = uiVO.nextID;

                        // A UI step flagged with sendFinishMsg clears the server guider state once
                        // finished, but only when the mediator holds no current guider id.
                        if (uiVO.sendFinishMsg == 1 && string.IsNullOrEmpty(GameGuiderMediator.CurGuiderID()))
                            GameGuiderMediator.SetServerGuiderState(string.Empty);
                    }
                    else
                    {
                        uiID = string.Empty;
                    }
                    break;
            }
            RefreshStep();
        }

        private void AddEvents()
        {
            // Ties arrow judging to this instance; the handler checks the instance's own state and
            // uiVO.
            Facade.instance.AddEvent(Event_Enum.GameGuider_PetTrainArrowJudge.ToString(), Event_PetTrain_JudegArrow);
        }

        private void RemoveEvents()
        {
            Facade.instance.RemoveEvent(Event_Enum.GameGuider_PetTrainArrowJudge.ToString(), Event_PetTrain_JudegArrow);
        }

        private PetTrainJudgeAct GetJudgeType(bool special, object type)
        {
            // STAND is the fallback for any special train other than the two sides and any
            // attribute not listed below.
            PetTrainJudgeAct t = PetTrainJudgeAct.STAND;
            if (special)
            {
                // type must be a PetEnum.SpecialTrain when special is true and a proto.TRAIN_ATTR
                // otherwise, or the cast throws.
                PetEnum.SpecialTrain st = (PetEnum.SpecialTrain) type;
                switch (st)
                {
                    case PetEnum.SpecialTrain.LeftSide:
                        t = PetTrainJudgeAct.LEFT_SIDE;
                        break;
                    case PetEnum.SpecialTrain.RightSide:
                        t = PetTrainJudgeAct.RIGHT_SIDE;
                        break;
                }
            }
            else
            {
                proto.TRAIN_ATTR ta = (proto.TRAIN_ATTR) type;
                switch (ta)
                {
                    case proto.TRAIN_ATTR.FRIENDSHIP:
                    case proto.TRAIN_ATTR.HUNGER:
                        t = PetTrainJudgeAct.UP;
                        break;
                    case proto.TRAIN_ATTR.THRIST:
                    case proto.TRAIN_ATTR.CLEANESS:
                    case proto.TRAIN_ATTR.WEIGHT:
                        t = PetTrainJudgeAct.STAND;
                        break;
                    case proto.TRAIN_ATTR.ENERGY:
                        t = PetTrainJudgeAct.SIT;
                        break;
                    case proto.TRAIN_ATTR.SKILL_POWER:
                        t = PetTrainJudgeAct.DOWN;
                        break;
                    case proto.TRAIN_ATTR.SKILL_CUTE:
                        t = PetTrainJudgeAct.LAY;
                        break;
                }
            }
            return t;
        }

        private bool Event_PetTrain_JudegArrow(params object[] args)
        {
            // Expects [0] message id string, [1] TRAIN_ATTR, [2] special flag or null, [3] pose
            // type or null, [4] touch flag; every path returns true.
            if (args == null || args.Length != 5)
                return true;

            string guiderMsgVOID = (string)args[0];

            // Arrows are judged only while a UI step is active.
            if (this.state != GameGuiderState.UI)
                return true;

            GameGuiderMsgVO guiderMsg = DataBase.GetData<GameGuiderMsgVO>(guiderMsgVOID);
            if (guiderMsg == null)
                return true;

            List<string> idList = new List<string>();
            // guiderUIID is a '|'-separated list, and the event is handled only if the current UI
            // step's id appears in it.
            idList.AddRange(UIHelper.StringToTArray<string>(guiderMsg.guiderUIID, '|'));
            if (!idList.Contains(this.uiVO.id))
                return true;

            proto.TRAIN_ATTR attr = (proto.TRAIN_ATTR) args[1];
            // When either pose argument is null, the pose stored by the previous event is reused.
            if (args[2] != null && args[3] != null)
                m_LastAct = GetJudgeType((bool)args[2], args[3]);
            bool touch = (bool)args[4];

            // Left is kept for any attribute not covered by the switch.
            GameGuiderUITypeDir dir = GameGuiderUITypeDir.Left;



            // Example: FRIENDSHIP after a LEFT_SIDE pose gives Right and stores UP; a later HUNGER
            // event without pose arguments then finds UP and gives Down.
            switch (attr)
            {
                case proto.TRAIN_ATTR.FRIENDSHIP:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
                case proto.TRAIN_ATTR.HUNGER:
                case proto.TRAIN_ATTR.THRIST:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.UP:
                            dir = GameGuiderUITypeDir.Down;
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
                case proto.TRAIN_ATTR.CLEANESS:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.UP:
                            dir = GameGuiderUITypeDir.Down;
                            break;
                        case PetTrainJudgeAct.STAND:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
                case proto.TRAIN_ATTR.WEIGHT:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.UP:
                            dir = GameGuiderUITypeDir.Down;
                            break;
                        case PetTrainJudgeAct.STAND:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
                case proto.TRAIN_ATTR.SKILL_POWER:
                case proto.TRAIN_ATTR.ENERGY:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.UP:
                        case PetTrainJudgeAct.STAND:
                        case PetTrainJudgeAct.SIT:
                            dir = GameGuiderUITypeDir.Down;
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
                // SKILL_CUTE maps the side poses to the same side, whereas every other attribute
                // maps them to the opposite side.
                case proto.TRAIN_ATTR.SKILL_CUTE:
                    switch (m_LastAct)
                    {
                        case PetTrainJudgeAct.LEFT_SIDE:
                            dir = GameGuiderUITypeDir.Left;
                            break;
                        case PetTrainJudgeAct.RIGHT_SIDE:
                            dir = GameGuiderUITypeDir.Right;
                            break;
                        case PetTrainJudgeAct.UP:
                        case PetTrainJudgeAct.STAND:
                        case PetTrainJudgeAct.SIT:
                            dir = GameGuiderUITypeDir.Down;
                            break;
                        // DOWN has its own case only here; for other attributes it falls to
                        // default and gives Up.
                        case PetTrainJudgeAct.DOWN:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Down;
                            }
                            break;
                        case PetTrainJudgeAct.LAY:
                            if (touch)
                            {
                                dir = GameGuiderUITypeDir.Left;
                            }
                            else
                            {
                                dir = GameGuiderUITypeDir.Up;
                            }
                            break;
                        default:
                            dir = GameGuiderUITypeDir.Up;
                            break;
                    }
                    break;
            }

            // The guide UI receives the chosen direction through the GameGuider_ChangeDir event.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GameGuider_ChangeDir.ToString(), dir));

            // Records the pose the trained attribute leads to, so that the next event without pose
            // arguments is judged from it.
            m_LastAct = GetJudgeType(false, attr);

            return true;
        }
    }
}
