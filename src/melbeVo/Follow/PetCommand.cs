/*
 * Creates a pet model from a command event. OnExecute takes one StructPet from the event payload
 * and stamps it with a new creation flag for its mediatorName. It then asks CommonDataMgr to load
 * the bundle prefab. When the prefab arrives, CreateDog compares that stamp with the current value
 * in the static _createFlag table and drops the result if a later request for the same name has
 * changed it. Otherwise it instantiates the prefab under the given parent, adds a ClientPet
 * subclass chosen by mediatorName and applies the transform, layer, cloth and shadow settings. It
 * then builds a PetMediator and dispatches CreatePetOver.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace melbeVo
{
    /// <summary>
    /// 宠物 - 创建
    /// </summary>
    public class PetCommand : CommandBasic
    {
        public PetCommand() : base() { }

        /// <summary>
        /// Static, so every PetCommand instance shares it. It maps each mediatorName to a counter
        /// that OnExecute raises on each request. A load that finishes after a newer request for
        /// the same name then sees a different value. Entries are added here but not removed.
        /// </summary>
        private static Dictionary<string, int> _createFlag = new Dictionary<string, int>();

        /// <summary>
        /// Holds the object from the latest successful CreateDog call; OnDispose destroys it.
        /// </summary>
        private GameObject _petGo;

        public override void OnCreate()
        {
            proxy = new PetProxy(commandName);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The payload must be an object array with exactly one element. A null payload or an
            // array of any other length returns before any load starts.
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
            {
                return;
            }

            StructPet structdog = (StructPet)((object[])evt.GetValue())[0];

            // Raises the flag for this name and stores it in the struct so the load callback can
            // check that it is still the latest request. Example: two quick requests for YardPet
            // stamp 1 and then 2. When the first prefab arrives the table holds 2, so CreateDog
            // returns without instantiating.
            structdog.createFlag = GetCreateFlag(structdog.mediatorName, true);

            try
            {
                // Exceptions thrown while starting the prefab request are logged instead of
                // propagated.
                CommonDataMgr.GetBundlePrefab(structdog.bundle, structdog.prefab, (obj) =>
                {
                    CreateDog(structdog, obj);
                });
            }
            catch (Exception e)
            {
                DebugTool.LogError(e);
            }
        }

        /// <summary>
        /// 资源加载完成后创建宠物
        /// </summary>
        /// <param name="structdog"></param>
        /// <param name="back"></param>
        private void CreateDog(StructPet structdog, GameObject back)
        {
            if (back == null)
            {
                return;
            }

            // Reads the current flag without raising it. An empty mediatorName gives 0 and stops
            // here. A stamp that no longer matches means a newer request for this name has
            // replaced this one.
            int createFlag = GetCreateFlag(structdog.mediatorName);
            if(createFlag == 0 || structdog.createFlag != createFlag)   //创建已被取消或已被新的创建替代
            {
                return;
            }

            // Checked only once the prefab has arrived, so the parent must still be present at
            // that point.
            if (structdog.parent == null)
            {
                return;
            }


            // Each successful creation overwrites _petGo, so OnDispose reaches only the newest
            // instance.
            _petGo = GameObject.Instantiate(back) as GameObject;
            _petGo.transform.SetParent(structdog.parent.transform);

            ClientPet petCtr = null;
            // The tag starts cleared. The yard and friend branches set it to Player through the
            // component, which shares its GameObject's tag.
            _petGo.tag = "Untagged";
            //Dance
            if (structdog.mediatorName.Equals(CMD_Enum.BattleReadyPet.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.AdoptPet.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.DancePet.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.StageDetialPet_mine.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.StageDetialPet_enemy.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.StageDialogPet_mine.ToString()) ||
                structdog.mediatorName.Equals(CMD_Enum.StageDialogPet_enemy.ToString())
                )
            {
                // Dance-style pets lose their CharacterController before DancePet is added.
                // Disabling it first stops it acting for the rest of this frame, because Destroy
                // only takes effect at the end of the frame.
                CharacterController characterCtr = _petGo.GetComponent<CharacterController>();
                if (characterCtr != null)
                {
                    characterCtr.enabled = false;
                    GameObject.Destroy(characterCtr);
                }

                petCtr = _petGo.AddComponent<DancePet>();
            }
            //YardPet
            else if (structdog.mediatorName.Equals(CMD_Enum.YardPet.ToString()))
            {
                petCtr = _petGo.AddComponent<YardPet>();
                petCtr.tag = "Player";
            }
            //FriendPet
            else if (structdog.mediatorName.Equals(CMD_Enum.FriendPetMy.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.FriendPetHe.ToString()))
            {
                petCtr = _petGo.AddComponent<FriendPet>();
                petCtr.tag = "Player";
            }
            //Cloth
            else if (structdog.mediatorName.Equals(CMD_Enum.UI_YardCloth_Pet.ToString()) || structdog.mediatorName.Equals(CMD_Enum.UI_Train_Pet.ToString()))
            {
                petCtr = _petGo.AddComponent<UI_YardCloth_Pet>();

            }
            //RoomPets
            else if (structdog.mediatorName.Equals(CMD_Enum.RoomPet0.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.RoomPet1.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.RoomPet2.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.RoomPet3.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.RoomPet4.ToString()))
            {
                petCtr = _petGo.AddComponent<RoomPet>();
            }
            //FarmPets
            else if (structdog.mediatorName.Equals(CMD_Enum.FarmPet0.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.FarmPet1.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.FarmPet2.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.FarmPet3.ToString()) ||
                     structdog.mediatorName.Equals(CMD_Enum.FarmPet4.ToString()))
            {
                petCtr = _petGo.AddComponent<FarmPet>();
            }
            //WalkpetPet
            else if (structdog.mediatorName.Equals(CMD_Enum.WalkPet_Pet1.ToString())
                || structdog.mediatorName.Equals(CMD_Enum.WalkPet_Pet2.ToString())
                || structdog.mediatorName.Equals(CMD_Enum.WalkPet_Pet3.ToString()))
            {
                CharacterController characterCtr = _petGo.GetComponent<CharacterController>();
                if (characterCtr != null)
                {
                    characterCtr.enabled = false;
                    GameObject.Destroy(characterCtr);
                }

                petCtr = _petGo.AddComponent<WalkPetPet>();
            }
            else
            {
                // Fallback for any name not matched above. Here the CharacterController is only
                // disabled, not removed.
                CharacterController characterCtr = _petGo.GetComponent<CharacterController>();
                if (characterCtr != null)
                {
                    characterCtr.enabled = false;
                }

                petCtr = _petGo.AddComponent<DancePet>();

                // Registers a timer keyed by mediatorName with 0.02 as its time argument. Its
                // callback dispatches PetDance with DogBattleData(2, name) and then unregisters
                // the same key.
                TimerMgr.Register(structdog.mediatorName, 0.02f, () =>
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.PetDance.ToString(), new DogBattleData(2, structdog.mediatorName), false));
                    TimerMgr.UnRegister(structdog.mediatorName);
                });
            }

            if (petCtr != null)
            {
                petCtr.transform.localScale = structdog.scale;

                // isLocalPos decides whether pos is taken relative to the parent set above or as a
                // world position.
                if (structdog.isLocalPos)
                {
                    petCtr.transform.localPosition = structdog.pos;
                }
                else
                {
                    petCtr.transform.position = structdog.pos;
                }

                // rotate holds Euler angles in degrees, applied either locally or in world space.
                if (structdog.isLocalRotate)
                {
                    petCtr.transform.localRotation = Quaternion.Euler(structdog.rotate);
                }
                else
                {
                    petCtr.transform.eulerAngles = structdog.rotate;
                }

                petCtr.createPar = structdog.createPar;

                petCtr.name = structdog.mediatorName;

                petCtr.m_CheckCharacterCtr = structdog.isCheckCharacterCtr;

                // The same layer number later builds the shadow camera's culling mask, so the pet
                // and its shadow camera use one layer.
                UIHelper.ChangeLayer(structdog.petLayer.GetHashCode(), petCtr.gameObject);
                UIHelper.ResetShaderByTag("Player", petCtr.gameObject);

                // Cloth data is only stored on the component here, not applied.
                petCtr.m_clothData = new ClothMgr.ClothMgrData()
                {
                    poseType = structdog.poseType,

                    clothIDs = structdog.clothIDs,
                };


                // With ShadowType.None the shadow data is set to null, so no earlier shadow
                // settings remain on the component.
                if (structdog.shadowType != Shadow.ShadowType.None)
                {
                    petCtr.m_shadowData = new Shadow.ShadowData()
                    {
                        host = petCtr.gameObject,

                        index = structdog.shadowIndex,

                        refreshPos = structdog.shadowRefreshPos,

                        refreshY = structdog.shadowRefreshPosY,

                        shadowLayer = structdog.shadowLayer,

                        cameraCullingMask = UIHelper.MakeLayerMask(new int[] { structdog.petLayer.GetHashCode() }),

                        type = structdog.shadowType,

                        delayShow = structdog.shadowDelayShow,

                        refreshRate = structdog.shadowRefreshRate,
                        scaleFactor = structdog.shadowScaleFactor,
                    };
                }
                else
                {
                    petCtr.m_shadowData = null;
                }


            }

            // The mediator is created only after all component settings are in place.
            // CreatePetOver carries the pet's GameObject with mediatorName as its extra argument.
            mediator = new PetMediator(petCtr, structdog.mediatorName);
            facade.DispatchEvent(new GameEvent(Event_Enum.CreatePetOver.ToString(), petCtr.gameObject, structdog.mediatorName));
        }

        /// <summary>
        /// 获取创建标记(主要用于宠物创建的时候，其资源地址还没有返回，取消创建用的.实现步骤为，以mediatorName为关键字，创建返回的时候判断创建标记是否一样)
        /// </summary>
        /// <param name="doChange">是否需要更改创建标记</param>
        private int GetCreateFlag(string mediatorName, bool doChange = false)
        {
            // A null or empty name gives 0, which CreateDog treats as cancelled.
            if (string.IsNullOrEmpty(mediatorName))
            {
                return 0;
            }

            // The first time a name is seen it is set to 1, whether or not doChange is set, so the
            // first request stamps 1.
            if (!_createFlag.ContainsKey(mediatorName))
            {
                _createFlag[mediatorName] = 1;
            }
            else if (doChange)
            {
                // Only OnExecute passes doChange; CreateDog only reads. Example: a stored 3
                // becomes 4 on a new request.
                _createFlag[mediatorName]++;
            }

            return _createFlag[mediatorName];
        }

        protected override void OnDispose()
        {
            // The PetMediator built for this object also destroys the same GameObject in its own
            // OnDispose.
            if (_petGo != null)
            {
                GameObject.Destroy(_petGo);
                _petGo = null;
            }
        }
    }

}
