/*
 * Drives the animations of one created pet through facade events. The constructor stores the
 * ClientPet view and gives it the mediator name. OnCreate subscribes six handlers, and OnDispose
 * destroys the pet object and unsubscribes them. Each handler reads a DogBattleData or a name from
 * its arguments and acts only when the name matches this mediator, so events meant for other pets
 * are ignored. Animations go through the DancePet component, which GetDancePet looks up lazily.
 * The end-of-round callbacks either reset the pet to idle or dispatch PetDance again, and this
 * same mediator also handles PetDance.
 */
using UnityEngine;
using System;

namespace melbeVo
{
    /// <summary>
    /// 宠物 - 调停者
    /// </summary>
    public class PetMediator : MediatorBasic
    {
        public PetMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // PetCommand passes its added ClientPet component as the view, so the cast holds for
            // that path.
            pet = (ClientPet)view;
            pet.NAME = NAME;
        }

        private ClientPet pet;
        /// <summary>
        /// Stays null while the pet has no DancePet component, and every animation call checks for
        /// that.
        /// </summary>
        private DancePet battlePetCtr;

        private int i = 0;//第几局

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.battling.ToString(), callbackBattling);
            facade.AddEvent(Event_Enum.PetDance.ToString(), petDanceByActionID);
            facade.AddEvent(Event_Enum.PetForResultIdle.ToString(), PetForResultIdle);
            facade.AddEvent(Event_Enum.Dance_TrainPet.ToString(), TrainPet);
            facade.AddEvent(Event_Enum.Dance_StopTrain.ToString(), StopTrain);
            facade.AddEvent(Event_Enum.ResultPetDanceByTime.ToString(), ResultPetDanceByTime);
        }
        private void GetDancePet()
        {
            // The lookup is retried on each call until it succeeds, so a DancePet added after
            // construction is still found.
            if (battlePetCtr == null && pet != null)
            {
                battlePetCtr = pet.GetComponent<DancePet>();
            }
        }
        /// <summary>
        /// 战斗计算
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private bool callbackBattling(object[] arg)
        {
            // Argument layout: index 0 is the battle data, index 1 this dog's index and index 3
            // the total count; index 2 is not read. A shorter array throws here.
            DogBattleData battleInfo = (DogBattleData)arg[0];
            int dog_index = (int)arg[1];
            int total_num = (int)arg[3];


            if (mediatorName.Equals(battleInfo.mediatorName))
            {
                GetDancePet();
                // Plays the battle action with reset on. When it finishes, playOverOneAction sends
                // the pet to idle.
                setDogAnimByActionID(dog_index, total_num, battleInfo, () =>
                {
                    playOverOneAction(dog_index, total_num, battleInfo);

                }, true);

                i++;
            }

            return true;
        }

        /// <summary>
        /// 宠物训练场
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool TrainPet(object[] args)
        {
            DogBattleData battleInfo = (DogBattleData)args[0];
            int dog_index = (int)args[1];
            int total_num = (int)args[3];

            if (mediatorName.Equals(battleInfo.mediatorName))
            {
                GetDancePet();
                // On finish, PlayOverOneTrainAction dispatches PetDance again instead of resetting
                // the pet directly.
                setDogAnimByActionID(dog_index, total_num, battleInfo, () =>
                {
                    PlayOverOneTrainAction(dog_index, total_num, battleInfo);
                });
            }

            return true;
        }
        /// <summary>
        /// 战斗结束
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool PetForResultIdle(object[] args)
        {
            DogBattleData battleInfo = (DogBattleData)args[0];

            // args[1] and args[2] are optional. Convert.ToBoolean accepts a bool or a string such
            // as "true".
            bool is_reset = false;
            if (args.Length > 1)
            {
                is_reset = Convert.ToBoolean(args[1]);
            }
            bool isMirror = false;
            if (args.Length > 2)
            {
                isMirror = Convert.ToBoolean(args[2]);
            }

            if (mediatorName.Equals(battleInfo.mediatorName))
            {
                GetDancePet();
                if (battlePetCtr != null)
                {
                    // Plays the result action with no callback. Unless mirrored, it plays again as
                    // dog 0 of 2. The finish callback then passes index 1 of 2, which is the last
                    // index, so PetDance with action 2 is dispatched.
                    battlePetCtr.ForBattleAnim(battleInfo.actID, 2, null, 0, is_reset);
                }
                if (!isMirror)
                {
                    setDogAnimByActionID(0, 2, battleInfo, () =>
                    {
                        PlayOverOneTrainAction(1, 2, battleInfo);
                    }, is_reset);
                }
            }

            return true;
        }

        /// <summary>
        /// 草地玩耍模式
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool petDanceByActionID(object[] args)
        {
            DogBattleData battle_info = (DogBattleData)args[0];

            bool is_reset = false;
            if (args.Length > 1)
            {
                is_reset = Convert.ToBoolean(args[1]);
            }

            if (mediatorName.Equals(battle_info.mediatorName))
            {
                GetDancePet();
                if (battlePetCtr != null)
                {
                    battlePetCtr.ForDanceAnim(battle_info.actID, 4, null, 0, is_reset);
                }
            }

            return true;
        }
        /// <summary>
        /// /设置宠物动画状态
        /// </summary>
        /// <param name="dog_index">第几只狗</param>
        /// <param name="total_num">总数</param>
        /// <param name="battleInfo">战斗数据</param>
        /// <param name="call_back">动作结束回调</param>
        private void setDogAnimByActionID(int dog_index, int total_num, DogBattleData battleInfo, Action call_back, bool is_reset = true)
        {
            // An empty battle result plays action 2, with 0 as the second argument, instead of the
            // given action. The callback and the reset flag pass through in both cases.
            if (battleInfo.isNull)
            {
                if (battlePetCtr != null)
                {
                    battlePetCtr.ForBattleAnim(2, 0, call_back, 2, is_reset);
                }
            }
            else
            {
                if (battlePetCtr != null)
                {
                    battlePetCtr.ForBattleAnim(battleInfo.actID, 2, call_back, 2, is_reset);
                }
            }
        }

        /// <summary>
        /// 当其中一只播放完第一轮时
        /// </summary>
        /// <param name="battle_info"></param>
        private void playOverOneAction(int _index, int total_num, DogBattleData battle_info)
        {
            if (mediatorName.Equals(battle_info.mediatorName))
            {
                // 重置狗状态到待机
                resetDogStateToIdle(_index, total_num, battle_info, null);
            }
        }

        /// <summary>
        /// 播放完一轮训练动作
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="total_num"></param>
        /// <param name="battle_info"></param>
        private void PlayOverOneTrainAction(int _index, int total_num, DogBattleData battle_info)
        {
            // Example with two dogs: index 0 finishing dispatches PetDance again with the same
            // actID, while index 1 (total - 1) dispatches action 2. petDanceByActionID on this
            // mediator receives PetDance and plays that action.
            if (mediatorName.Equals(battle_info.mediatorName))
            {
                if (_index == total_num - 1)//两只狗  第二只完成的时候才下发动作关闭Animator组件
                {
                    //两只狗都播完一轮后重置狗状态到待机
                    facade.DispatchEvent(new GameEvent(Event_Enum.PetDance.ToString(), new DogBattleData(2, battle_info.mediatorName), false));
                }
                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.PetDance.ToString(), new DogBattleData(battle_info.actID, battle_info.mediatorName), false));
                }
            }
        }
        /// <summary>
        /// 重置狗状态到待机
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="total_num"></param>
        private void resetDogStateToIdle(int _index, int total_num, DogBattleData battle_info, Action call_back)
        {
            // Only the last dog (index total - 1) plays idle action 2 with the callback. Traced
            // from callbackBattling with dog 0 of 2, no animation starts here and only the
            // rotation below applies.
            if (_index == total_num - 1)
            {
                if (battlePetCtr != null)
                {
                    battlePetCtr.ForBattleAnim(2, 2, call_back, 2, true);
                }
            }
            if (pet != null && battlePetCtr != null)
            {
                // Whenever a DancePet is present, the pet is turned to a local rotation of 180
                // degrees around Y.
                pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }

        /// <summary>
        /// 停止宠物训练动作
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool StopTrain(object[] args)
        {
            // Only a name arrives here. It is reset as index 0 of a total of 1, which is the last
            // index, so idle action 2 plays and the pet is turned.
            string name = args[0].ToString();
            DogBattleData battle_info = new DogBattleData(2, name);
            if (mediatorName.Equals(name))
            {
                GetDancePet();
                resetDogStateToIdle(0, 1, battle_info, null);
            }
            return true;
        }

        private bool ResultPetDanceByTime(object[] args)
        {
            // args[0] is the pet name, matched against _NAME. args[1] is an action id that
            // Convert.ToInt32 accepts as an int or a numeric string.
            string name = args[0].ToString();
            int actionId = Convert.ToInt32(args[1]);

            ActionArgs actionArgs = new ActionArgs();
            actionArgs.actionId = actionId;
            if (name.Equals(_NAME))
            {
                GetDancePet();
                if (battlePetCtr != null)
                {
                    battlePetCtr.PetDanceByTime(actionArgs);
                }
            }

            return true;
        }

        protected override void OnDispose()
        {
            // pet is the component that PetCommand added to its _petGo, so this destroys that same
            // object. The handlers are then removed using the same delegates that OnCreate added.
            if (pet != null)
            {
                GameObject.Destroy(pet.gameObject);
            }
            facade.RemoveEvent(Event_Enum.battling.ToString(), callbackBattling);
            facade.RemoveEvent(Event_Enum.PetDance.ToString(), petDanceByActionID);
            facade.RemoveEvent(Event_Enum.PetForResultIdle.ToString(), PetForResultIdle);
            facade.RemoveEvent(Event_Enum.Dance_TrainPet.ToString(), TrainPet);
            facade.RemoveEvent(Event_Enum.Dance_StopTrain.ToString(), StopTrain);
            facade.RemoveEvent(Event_Enum.ResultPetDanceByTime.ToString(), ResultPetDanceByTime);
        }
    }

}
