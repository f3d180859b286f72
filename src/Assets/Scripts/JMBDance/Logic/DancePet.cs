/*
 * Drives a dance pet's model. It remembers its starting transform and reacts to facade events that
 * name it, to change clothing or glide to a point. It plays actions through coroutines started by
 * name, and each action is pulsed by setting an animation id, holding it for one frame, then
 * setting -1. The public entry points stop earlier coroutines before starting a new one and pass
 * one ActionArgs object, since the string overload of StartCoroutine takes a single parameter.
 * Handlers added in GameStart are removed in GameOnDestroy, so the two must stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace melbeVo
{
    public class DancePet : ClientPet {

        private Vector3 initScale;
        private Vector3 initPos;

        protected override void GameAwake()
        {
            base.GameAwake();
        }

        protected override void GameStart() {
            base.GameStart();
            // Captured after the base start, so resetPos returns the pet to wherever it stood when
            // it started.
            initPos = transform.localPosition;
            initScale = transform.localScale;
            facade.AddEvent(Event_Enum.ChangeDancePetCloth.ToString(), ChangeDancePetCloth);
            facade.AddEvent(Event_Enum.Dance_ResetPosMove.ToString(), ResetPosMove);
        }

        /// <summary>
        /// Events reach every pet. args[0] is the target pet name and args[1] the clothing id
        /// array, which is applied only when the name matches this pet. True is returned whether or
        /// not it matched.
        /// </summary>
        bool ChangeDancePetCloth(object[] args)
        {
            string name=args[0].ToString();
            uint[] _ons=(uint[])args[1];
            if(name.Equals(NAME))
            {
                GetClothMgr.GetOns(_ons);
            }
            return true;
        }

        protected override void GameUpdate() {
            base.GameUpdate();
        }

        protected override void GameOnDestroy() {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.ChangeDancePetCloth.ToString(),ChangeDancePetCloth);
            facade.RemoveEvent(Event_Enum.Dance_ResetPosMove.ToString(),ResetPosMove);
        }

        /// <summary>
        /// Uses the same name filter as the clothing handler; a matching pet tweens linearly to the
        /// point's pos over 0.1 seconds.
        /// </summary>
        bool ResetPosMove(object[] args)
        {
            string name = args[0].ToString();
            PetPointData _data = (PetPointData)args[1];
            if (name.Equals(NAME))
            {
                UIHelper.MoveTo(gameObject, _data.pos, 0.1f, iTween.EaseType.linear);   
            }
            return true;
        }

        /// <summary>
        /// Snaps back to the captured position and scale, with a fixed rotation of 25 degrees on X
        /// and 180 on Y.
        /// </summary>
        public void resetPos()
        {
            transform.localPosition = initPos;
            transform.localRotation = Quaternion.Euler(new Vector3(25, 180, 0));
            transform.localScale = initScale;
        }

        public void ForBattleAnim(int action_id, int wait_time, System.Action call_back, int stand_idle_id,bool is_reset = true)
        {
            if (!gameObject.activeSelf) return; // 有时候由于玩家离开，在动画播放过程中，模型隐藏了，不再播动画
            ActionArgs _args = new ActionArgs(action_id,wait_time,call_back,stand_idle_id,is_reset);
            // Only a previous battle coroutine is stopped here; a dance coroutine that is already
            // running keeps going.
            StopCoroutine("forBattleAnim");
            StartCoroutine("forBattleAnim", _args);
        }

        /// <summary>
        /// Unlike ForBattleAnim there is no active check here, and both battle and dance coroutines
        /// are cancelled before the new one starts.
        /// </summary>
        public void ForDanceAnim(int action_id, int wait_time, System.Action call_back, int stand_idle_id,bool is_reset) {
            ActionArgs _args = new ActionArgs(action_id, wait_time, call_back, stand_idle_id,is_reset);
            StopCoroutine("forBattleAnim");
            StopCoroutine("forDancePetAnim");
            StartCoroutine("forDancePetAnim",_args);
        }

        IEnumerator forBattleAnim(object _args)
        {
            ActionArgs args=(ActionArgs)_args;
            int action_id = args.actionId;
            int wait_time = args.waitTime;
            int stand_idle_id=args.standIdleId;
            System.Action call_back=args.callBack;
            bool is_reset=args.isReset;
            // Battle actions turn the pet to 180 on Y with no X tilt, unlike the 25-degree tilt
            // set by resetPos.
            if (is_reset)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
            SetAnim(action_id);
            // The id is held for exactly one frame and then cleared to -1.
            yield return new WaitForEndOfFrame();
            SetAnim(-1);
            yield return new WaitForSeconds(wait_time);
            // With a callback, the caller decides what follows; without one, stand_idle_id is
            // pulsed the same way as the action.
            if(call_back!=null)
            {
                call_back();
            }else
            {
                SetAnim(stand_idle_id);
                yield return new WaitForEndOfFrame();
                SetAnim(-1);
            }
        }

        IEnumerator forDancePetAnim(object args) {
            ActionArgs args1=(ActionArgs)args;
            int action_id = args1.actionId;
            int wait_time = args1.waitTime;

            System.Action call_back = args1.callBack;
            // Position is reset only for an action with no callback and isReset set. The final
            // wait keeps the coroutine alive for wait_time, but nothing runs after it.
            if (call_back==null&&args1.isReset)
            {
                resetPos();
            }
            SetAnim(action_id);
            yield return new WaitForEndOfFrame();
            SetAnim(-1);
            yield return new WaitForSeconds(wait_time); 
        }

        /// <summary>
        /// Runs only on the pet whose name matches the training data's animation controller. It
        /// then walks the dog group with a 2-second pause between entries and none before the
        /// first, so three entries dispatch at 0 s, 2 s and 4 s.
        /// </summary>
        IEnumerator waitForPlayTrainAnim(object args)
        {
            TrainActionArgs _args=(TrainActionArgs)args;
            List<DogBattleData> dog_group=_args.trainPetDanceDatas;
            if(_args.trainPetData.petAnimationCtr.NAME.Equals(NAME))
            {
                for(int i=0;i<dog_group.Count;i++)
                {
                    if(i>0)
                    {
                        yield return new WaitForSeconds(2f);
                    }
                    DogBattleData _data=dog_group[i];
                    bool is_can_calculate=true;
                    // With no team dance proxy registered the flag stays true. Only a registered
                    // proxy whose IsInTeam is false suppresses both scoring and the training
                    // event.
                    if(teamProxy()!=null)
                    {
                        if(!teamProxy().IsInTeam)
                        {
                            is_can_calculate = false;
                        }
                    }
                    
                    if (is_can_calculate)
                    {
                        #region 计算得分
                        if (_args.isCalculate)
                        {
                            // With isAll, every pet's entries are scored; otherwise only the pet
                            // named BattlePet_mine dispatches a score.
                            if (_args.isAll)
                            {
                                //所有的宠物都要进行计算
                                facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateActionScore.ToString(), _data,false));
                            }
                            else {
                                //计算自己的宠物得分
                                if (NAME.Equals(CMD_Enum.BattlePet_mine.ToString()))
                                {
                                    //和自己的宠物一起跳舞
                                    facade.DispatchEvent(new GameEvent(Event_Enum.Dance_CalculateActionScore.ToString(), _data, false));
                                }
                            }
                        }
                        #endregion 计算得分

                        #region 播放驯化宠物的动作
                        // Sends the entry, its index, true and the group size, so listeners can
                        // tell which entry out of how many this is.
                        facade.DispatchEvent(new GameEvent(Event_Enum.Dance_TrainPet.ToString(), _data, i, true, dog_group.Count));
                        #endregion 播放驯化宠物的动作
                    }
                }
            }
        }
     

        /// <summary>
        /// Returns null when the team dance command is not registered, and waitForPlayTrainAnim
        /// then lets scoring go ahead.
        /// </summary>
        private UI_TeamDanceProxy teamProxy()
        {
            if(Facade.instance.HasCmd(UI_TeamDanceCommand.NAME))
            {
                return (UI_TeamDanceProxy)Facade.instance.GetProxy(UI_TeamDanceCommand.NAME);
            }
            return null;
        }

        /// <summary>
        /// 按时间播放动作，有些动作，如果需要重复播放，到了下一个8拍而动作还没完成，需要快速播放到下一个动作
        /// 快速执行
        /// </summary>
        public void PetDanceByTime(ActionArgs _args)
        {
            // All three named coroutines are stopped, so a time-driven action replaces whatever is
            // playing.
            StopCoroutine("forBattleAnim");
            StopCoroutine("forDancePetAnim");
            StopCoroutine("forDancePetAnimByTime");
            StartCoroutine("forDancePetAnimByTime", _args);
        }
        /// <summary>
        /// 按时间播放动作
        /// 有些动作需要快速播放
        /// </summary>
        IEnumerator forDancePetAnimByTime(object args)
        {
            ActionArgs args1 = (ActionArgs)args;
            int action_id = args1.actionId;
            // The order is reversed from the other coroutines. It sets 0 first, then after one
            // frame sets the action id and leaves it set with no -1 clear. Only actionId is read.
            SetAnim(0);
            yield return new WaitForEndOfFrame();
            SetAnim(action_id);
        }

       
    }
    /// <summary>
    /// Carries action parameters into the named coroutines. In the full constructor isReset
    /// defaults to true and isLoop to false.
    /// </summary>
    public class ActionArgs
    {
        public int actionId;
        public int waitTime;
        public int standIdleId;
        public System.Action callBack;
        public bool isReset;
        public bool isLoop;
        public ActionArgs()
        {

        }
        public ActionArgs(int action_id, int wait_time, System.Action call_back, int stand_idle_id,bool is_reset=true,bool is_loop=false)
        {
            actionId = action_id;
            waitTime = wait_time;
            callBack = call_back;
            standIdleId = stand_idle_id;
            isReset = is_reset;
            isLoop = is_loop;
        }
    }
}
