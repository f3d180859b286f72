/*
 * Sets up and runs the farm scene. On awake it finds the object tagged "Space", attaches the
 * selection and camera components, registers four event handlers and shows the farm UI; on start
 * it sends a farm query request. When the land-data event arrives, it builds a FarmGrid for each
 * farm land whose node exists under the space, shows the control UI and starts a coroutine that
 * spawns pets. Each frame it forwards to FarmClick. Clicks on the Default layer hide the selection
 * and control UI, and the speed-up event walks the chain of next ids to find a growing or ready
 * land.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace melbeVo
{
    // 庄园场景
    public class FarmScene : SceneBasic
    {
        /// <summary>
        /// Root transform for every lookup: the "select" child and each land's nodePath are
        /// searched under it, so it must be set in GameAwake before InitOneGrid runs.
        /// </summary>
        private GameObject _space;              // 场景
        private GameObject _cameraCtr;          // 相机控制
        /// <summary>
        /// Optional child; FarmSelect is attached only when it exists.
        /// </summary>
        private Transform _select;              // 选中状态控制
        private FarmClick _farmClick;           // 点击
        /// <summary>
        /// InitOneGrid fills this with farm.id.ToString() as the key. Dictionary.Add throws
        /// ArgumentException if the same id is added twice.
        /// </summary>
        private Dictionary<string, FarmGrid> _dicGrid = new Dictionary<string, FarmGrid>();      // farmland.xml中的节点名字为key，FarmGrid为值
        /// <summary>
        /// Filled on first use by TFarmProxy.
        /// </summary>
        private FarmProxy _farmProxy = null;


        protected override void GameAwake()
        {
            _space = GameObject.FindGameObjectWithTag("Space");

            _select = _space.transform.FindChild("select");
            if (_select != null)
                _select.gameObject.AddComponent<FarmSelect>();

            _cameraCtr = GameObject.Find("CameraCtr");
            _cameraCtr.AddComponent<FarmCamera>();

            // Emptied before any land data can arrive, so lookups start from nothing.
            _dicGrid.Clear();
            _farmClick = new FarmClick();

            facade.AddEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
            facade.AddEvent(Event_Enum.Farm_FarmLandDataOK.ToString(), EventFarmLandDataOK);
            facade.AddEvent(Event_Enum.Farm_TryShowSpeedUpToNext.ToString(), EventTryShowSpeedUpToNext);
            facade.AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);

            Facade.instance.RegisterCmd(typeof(UI_FarmCommand), UI_FarmCommand.NAME);//显示UI 
            Facade.instance.ExecuteCmd(new GameEvent(UI_FarmCommand.NAME));
        }


        protected override void GameStart()
        {
            base.GameStart();

            // 刷新数据
            new C2S_FARM_QUERY_REQ().execute();
        }

        protected override void GameUpdate()
        {
            if (_farmClick != null)
                _farmClick.Update();
        }

        /// <summary>
        /// Removes the same four handlers added in GameAwake, plus the farm UI command registered
        /// there and the control command registered in InitGrid.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
            facade.RemoveEvent(Event_Enum.Farm_FarmLandDataOK.ToString(), EventFarmLandDataOK);
            facade.RemoveEvent(Event_Enum.Farm_TryShowSpeedUpToNext.ToString(), EventTryShowSpeedUpToNext);
            facade.RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
            facade.RemoveCmd(UI_FarmCtrCommand.NAME);
            facade.RemoveCmd(UI_FarmCommand.NAME);
        }


        // 初始化地块，并将地块添加到FarmCtr
        private void InitGrid()
        {
            // Lands whose node path is not found under the space are skipped in InitOneGrid, so
            // they never get a FarmGrid or a dictionary entry.
            foreach (var farm in TFarmProxy.farmLandList)
                InitOneGrid(farm);

            Facade.instance.RegisterCmd(typeof(UI_FarmCtrCommand), UI_FarmCtrCommand.NAME);//显示UI 
            Facade.instance.ExecuteCmd(new GameEvent(UI_FarmCtrCommand.NAME));

            // Started by its method name as a string, so renaming IE_LoadPet would stop the pets
            // from spawning without a compile error.
            StartCoroutine("IE_LoadPet");
        }

        // 初始化单个地块
        private void InitOneGrid(FarmProxy.OneFarm farm)
        {
            Transform tf = _space.transform.FindChild(farm.farmVO.nodePath);
            if (tf == null)
                return;

            FarmGrid compScript = tf.gameObject.AddComponent<FarmGrid>();
            compScript.InitData(new FarmGrid.FarmGridInitData(farm));

            _dicGrid.Add(farm.id.ToString(), compScript);
        }

        // farm_pet，home_pet加入场景
        IEnumerator IE_LoadPet()
        {
            // Candidates are every PetVO row with type 1, using the first comma-separated element
            // of its id.
            List<uint> petIds = GetPetIds();

            // 当前用户信息中的宠物
            LoadPet(CMD_Enum.FarmPet0, GameProxy.m_PlayerInfo.GetCurPet().id, CommonDataMgr.GetPetWearCloth((GameProxy.m_PlayerInfo.GetCurPet())).ToArray());
            // Keeps the current pet from being drawn again for the random slots; List.Remove does
            // nothing if the id is absent.
            petIds.Remove(GameProxy.m_PlayerInfo.GetCurPet().id);

            // The current pet is created first and the rest wait until the end of the frame.
            yield return new WaitForEndOfFrame();

            // 8级才开启其他宠物
            if (GameProxy.m_PlayerInfo.playervo.lev < 8)
                yield break;

            // 随机加4个mingpai ,一个服装
            List<CMD_Enum> cmds = new List<CMD_Enum> { CMD_Enum.FarmPet1, CMD_Enum.FarmPet2, CMD_Enum.FarmPet3, CMD_Enum.FarmPet4 };
            int idx = 0;
            uint petId = 0;
            // Each of the four slots draws an index with Random.Range(0, Count), which excludes
            // Count, and removes the drawn id so no pet repeats. With 6 candidates, the first draw
            // is from indices 0 to 5 and the next from 0 to 4.
            foreach (var cmd in cmds)
            {
                idx = UnityEngine.Random.Range(0, petIds.Count);
                petId = petIds[idx];
                petIds.Remove(petId);

                uint clothId = RandomOneCloth(petId);
                // RandomOneCloth returns 0 when no cloth fits, and that becomes a null cloth
                // array.
                LoadPet(cmd, petId, clothId == 0 ? null : new uint[] { clothId });
            }
        }

        // 随机返回一套服装id
        private uint RandomOneCloth(uint pet_id)
        {
            List<uint> itemIds = new List<uint>();

            Dictionary<string, ClothVO> dic = DataBase.GetDataDictionary<ClothVO>();
            foreach (var kv in dic)
            {
                // A cloth fits when its type1 equals the pet id and its time is above zero; its id
                // is the first comma-separated element of the row's id.
                if ((kv.Value.type1 == (int)pet_id) && (kv.Value.time > 0))
                    itemIds.Add(UIHelper.StringToTArray<uint>(kv.Value.id, ',')[0]);
            }

            if (itemIds.Count <= 0)
                return 0;

            return itemIds[UnityEngine.Random.Range(0, itemIds.Count)];
        }

        private List<uint> GetPetIds()
        {
            List<uint> petIds = new List<uint>();

            Dictionary<string, PetVO> dic = DataBase.GetDataDictionary<PetVO>();
            foreach (var kv in dic)
            {
                if (kv.Value.type == 1)
                    petIds.Add(UIHelper.StringToTArray<uint>(kv.Value.id, ',')[0]);
            }

            return petIds;
        }

        /// <summary>
        /// Each pet is placed under this scene object at local zero position and rotation.
        /// mediatorName comes from the slot's CMD_Enum, so every slot gets its own mediator name,
        /// and the same cmd is carried in FarmPetData as createPar.
        /// </summary>
        private void LoadPet(CMD_Enum cmd, uint pet_id, uint[] cloth = null)
        {
            Vector2 viewPos = Vector2.zero;

            StructPet pet = new StructPet();
            pet.parent = this.gameObject;
            pet.isCheckCharacterCtr = false;
            pet.pos = Vector3.zero;
            pet.isLocalPos = true;
            pet.rotate = new Vector3(0, 0, 0);
            pet.isLocalRotate = true;
            pet.mediatorName = cmd.ToString();

            PetVO petVO = DataBase.GetData<PetVO>(pet_id.ToString());
            pet.bundle = petVO.bundle;
            // The room variant of the battle prefab: a prefabBattle of "dog" gives "dog_room".
            pet.prefab = petVO.prefabBattle + "_room";
            // Uniform scale taken from the pet's scaleBattle value.
            pet.scale = Vector3.one * petVO.scaleBattle;
            pet.petLayer = Enum_Layer.pet1;
            pet.shadowType = Shadow.ShadowType.Simple;
            pet.shadowRefreshPos = true;
            pet.shadowRefreshRate = 0;
            pet.shadowScaleFactor = 1.0f;

            pet.poseType = ClothMgr.PoseType.LikeHuman;
            pet.clothIDs = cloth;

            // 在农场的相应状态
            FarmPet.FarmPetData farmPetData = new FarmPet.FarmPetData();
            farmPetData.cmd = cmd;
            pet.createPar = farmPetData;

            //创建
            CommonDataMgr.CreateDog(pet);
        }

        #region ==========Event==========

        private bool HideABloading(object[] args)
        {
            // The clip loads asynchronously; only in the callback is the current background sound
            // stopped and the farm clip played.
            UGUItools.LoadAssetByAssetBundle<AudioClip>(Enum_Bundle.audio_bundle.ToString(), "farm", (AudioClip back1) =>
            {
                BackGroundMusic.instance.StopBgSound();
                BackGroundMusic.instance.PlayBgSound(back1, true, 1f);
            });

            return true;
        }

        private bool EventTryShowSpeedUpToNext(object[] args)
        {
            // Expects exactly one argument, a boxed uint land id; any other count is ignored.
            if (args == null || args.Length != 1)
                return true;

            uint id = (uint)args[0];
            if (!_dicGrid.ContainsKey(id.ToString()))
                return true;

            // The id is passed as both origin and start, so the search stops if the chain loops
            // back to this land.
            FarmGrid grid = FindNext(id.ToString(), id.ToString());
            if (grid != null)
                grid.SimItemClick();

            return true;
        }

        // 顺序查找下一个地块
        private FarmGrid FindNext(string originId, string id)
        {
            if (!_dicGrid.ContainsKey(id))
                return null;

            string nextId = _dicGrid[id].GetData.farm.farmVO.nextId;

            // 若无下一个FarmLand，或者下一个就是origin 或者 destinate FarmLand，则查找失败
            if (id.Equals(nextId) || originId.Equals(nextId))
                return null;

            if (!_dicGrid.ContainsKey(nextId))
                return null;

            _dicGrid[nextId].RefreshState();

            if ((_dicGrid[nextId].GetCurState == FarmGrid.GridState.Grow) ||
                        (_dicGrid[nextId].GetCurState == FarmGrid.GridState.Ready))
                return _dicGrid[nextId];

            return FindNext(originId, nextId);
        }


        private bool EventFarmLandDataOK(object[] args)
        {
            InitGrid();

            return true;
        }

        private bool EventClick3DObj(object[] args)
        {
            // Clicks are ignored while the proxy reports the farm camera as not usable.
            if (!TFarmProxy.FarmCameraUsefull())
                return true;

            if (args == null || args.Length != 1)
                return true;

            FarmClick.Click3DInfo info = (FarmClick.Click3DInfo)args[0];

            // Default层，表示点击的空白处，则让选中框disappear，FarmCtr disappear
            if (info.col.gameObject.layer == LayerMask.NameToLayer(Enum_Layer.Default.ToString()))
            {
                TFarmProxy.HideSelect();
                facade.DispatchEvent(new GameEvent(Event_Enum.UIFarmCtr_ShowOrHide.ToString(), false));
            }

            return true;
        }

        #endregion

        #region ==========外部调用==========

        /// <summary>
        /// Fetched from the facade by FarmCommand.NAME on first access and cached in _farmProxy.
        /// </summary>
        private FarmProxy TFarmProxy
        {
            get
            {
                if (_farmProxy == null)
                    _farmProxy = (FarmProxy)facade.GetProxy(FarmCommand.NAME);
                return _farmProxy;
            }
        }

        #endregion
    }
}
