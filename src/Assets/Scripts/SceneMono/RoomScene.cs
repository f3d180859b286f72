/*
 * Builds and runs the room scene. On awake it finds the child nodes under the object tagged
 * "Space", attaches the camera, shadow and grid components, registers its handlers on the facade,
 * and asks the room proxy for data. When Room_QueryDataOK arrives, it registers either the
 * own-room or the friend-room UI mediator and builds house slot 0 at floor 0. After that house
 * finishes initialising, a coroutine spawns the current pet, plus up to four more for players of
 * level 8 or above. Edit-mode events keep six temporary wall, floor and carpet IDs, apply or
 * revert them on the current house, and dispatch events that loop back into these same handlers.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using melbeVo;
using proto;
using UnityEngine.SceneManagement;

namespace melbeVo
{
    /// <summary>
    /// 房间场景
    /// </summary>
    public class RoomScene : SceneBasic
    {    
        private GameObject space;//场景父节点
        private Transform mainCamera;//摄像机
        private Transform furnShadow;//家具影子
        /// <summary>
        /// Two slots that are used alternately; RoomProxy.curHouseNodeIdx picks the active one, and
        /// IE_ToFloor builds the next floor in the other slot.
        /// </summary>
        private Transform[] houseNode;//房子父节点
        private Transform housePrefab;//房子预设体
        /// <summary>
        /// Parallel to houseNode; a slot stays null until CreateHouse clones the prefab into it.
        /// </summary>
        private RoomHouse[] houses;//房子节点们
        private Transform gridMgr;//格子管理器节点

        private Transform pets;//宠物们

        /// <summary>
        /// Refilled in IE_LoadPet from the current house; furnRandomIdx1 and furnRandomIdx2 index
        /// into this list.
        /// </summary>
        private List<Furn> petFurn = new List<Furn>();//家具上能放宠物的家具
        /// <summary>
        /// -1 makes the picking loop in IE_LoadPet draw at least once; RoomPet3 is placed on this
        /// furniture.
        /// </summary>
        private int furnRandomIdx1 = -1;//随机出来的家具索引集合1
        /// <summary>
        /// Used for RoomPet4; it equals furnRandomIdx1 when only one non-chest furniture exists.
        /// </summary>
        private int furnRandomIdx2 = -1;//随机出来的家具索引集合2

        private FarmClick _farmClick;
        /// <summary>
        /// Gates _farmClick.Update in GameUpdate; AfterDataOK sets it true and Room_CanClick3D
        /// toggles it.
        /// </summary>
        private bool _canClick3D = false;

        /// <summary>
        /// Whole number from 3 to 6 (integer Random.Range excludes the max); it shapes the walk
        /// ranges of RoomPet1 and RoomPet2 in LoadPet.
        /// </summary>
        private float petWalkLine;//宠物ai走动半径

        //姓名词库们
        private bool _nameTableLoaded = false;
        /// <summary>
        /// Adjective, surname and given-name pools for RandomOneName, filled lazily by
        /// LoadNameTable.
        /// </summary>
        private List<string> m_ListWord1 = new List<string>();
        private List<string> m_ListWord2 = new List<string>();
        private List<string> m_ListWord3 = new List<string>();

        /// <summary>
        /// Static, so these values are shared by every RoomScene instance and survive scene
        /// reloads; TmpYes and EventTmpSetOrBack read _tmpSelectId.
        /// </summary>
        public static UI_FurnItem.FurnItemInitData _tmpSelectData;//临时选中家具数据
        public static uint _tmpSelectId = 0;//临时选中家具ID
        public static int _tmpYesCnt = 0;//临时放置家具计数

        /// <summary>
        /// One pending decoration ID per arena, where 0 means none; TryRecordTmpId sets them,
        /// CleanTmpId and EventTmpSetOrBack(false) clear them, and TmpYes compares them with
        /// _tmpSelectId.
        /// </summary>
        private uint _tmpLeftWall;//临时左墙壁ID
        private uint _tmpRightWall;//临时右墙壁ID
        private uint _tmpLeftFloor;//临时左地板ID
        private uint _tmpRightFloor;//临时右地板ID
        private uint _tmpLeftCarpet;//临时左地毯ID
        private uint _tmpRightCarpet;//临时右地毯ID

        /// <summary>
        /// Cache behind the TRoomProxy property.
        /// </summary>
        private RoomProxy _roomProxy;

        protected override void GameAwake()
        {
            // pets, MainCamera, Shadow and HousePrefab are used without null checks, so the Space
            // object must contain them; only GridMgr is optional.
            space = GameObject.FindGameObjectWithTag("Space");
            pets = space.transform.FindChild("pets");
            mainCamera = space.transform.FindChild("MainCamera");
            mainCamera.gameObject.AddComponent<RoomCamera>();

            furnShadow = space.transform.FindChild("Shadow");
            furnShadow.gameObject.AddComponent<FurnitureShadow>();

            gridMgr = space.transform.FindChild("GridMgr");
            // When a grid exists, it is configured and handed to the proxy; CreateHouse later
            // calls GetRoomGrid.RefreshPos on it.
            if (gridMgr != null)
            {
                RoomGrid rg = (gridMgr.gameObject.AddComponent<RoomGrid>());
                rg.InitConfig();
                TRoomProxy.SetRoomGrid(rg);
            }

            // Looks up the nodes HouseNode0 and HouseNode1.
            houseNode = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                houseNode[i] = space.transform.FindChild(string.Format("HouseNode{0}", i));
            }
            housePrefab = space.transform.FindChild("HousePrefab");
            // Kept inactive as a template; CreateHouse clones it under a house node.
            housePrefab.gameObject.SetActive(false);
            houses = new RoomHouse[2];

            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIRoomCtr_SelectOneFurn.ToString(), EventSelectOneFurn);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), EventEnterOrExitEditMode);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Room_BackTmpFurns.ToString(), EventBackTmpFurns);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIRoomCtr_CleanTmpId.ToString(), EventCleanTmpId);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(), EventTmpSetOrBack);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIRoomCtr_TmpYes.ToString(), EventTmpYes);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIRoomCtr_TmpBackAll.ToString(), EventTmpBackAll);

            ((IEventDispatcher)facade).AddEvent(Event_Enum.Room_QueryDataOK.ToString(), EventQueryDataOK);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Room_CanClick3D.ToString(), EventCanClick3D);
            ((IEventDispatcher)facade).AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Farm_Click3DObj.ToString(),EventClick3DObj);
            // Issued after every handler is registered, so Room_QueryDataOK reaches
            // EventQueryDataOK even if it is dispatched immediately.
            TRoomProxy.QueryData();

            //新手引导-进入农场瞬间
            UI_GameGuider.CheckUIGameGuider("10050");
        }

        protected override void GameStart()
        {
            base.GameStart();     
        }

        protected override void GameUpdate()
        {
            // _farmClick is null until AfterDataOK, so no 3D clicks are processed before room data
            // arrives.
            if (_canClick3D && _farmClick != null)
            {
                _farmClick.Update();
            }
        }

        protected override void GameOnDestroy()
        {
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIRoomCtr_SelectOneFurn.ToString(), EventSelectOneFurn);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Room_EnterOrExitEditMode.ToString(), EventEnterOrExitEditMode);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Room_BackTmpFurns.ToString(), EventBackTmpFurns);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIRoomCtr_CleanTmpId.ToString(), EventCleanTmpId);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(), EventTmpSetOrBack);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIRoomCtr_TmpYes.ToString(), EventTmpYes);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIRoomCtr_TmpBackAll.ToString(), EventTmpBackAll);

            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Room_QueryDataOK.ToString(), EventQueryDataOK);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Room_CanClick3D.ToString(), EventCanClick3D);
            ((IEventDispatcher)facade).RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
            // Along with the handlers removed above, which match those added in GameAwake one for
            // one, the UI_RoomCommand command is dropped.
            facade.RemoveCmd(UI_RoomCommand.NAME);
        }

        /// <summary>
        /// 查询到房间数据之后调用
        /// </summary>
        private void AfterDataOK()
        {
            // Creating the click helper and enabling clicks here lets GameUpdate start polling
            // from the next frame.
            _farmClick = new FarmClick();
            _canClick3D = true;
            // The registration data decides between the owner's UI and the visitor's UI.
            if (RoomProxy.registerData.is_mine)
            {
                UI_RoomMediator.DoRegister();
            }
            else
            {
                UI_RoomFriendMediator.DoRegister();
            }
            // The scene always opens on slot 0, floor 0; pets load from the house's Init callback.
            CreateHouse(0, 0);
        }

        /// <summary>
        /// 3D房间构建完成之后调用
        /// </summary>
        private void AfterRoom3DOK()
        {
            //若新加入一只宠物
            if (RoomProxy.registerData.combineData != null)
            {
                // combineData counts as a new pet only when type or resID is nonzero, and only
                // then does the combine UI open.
                if (RoomProxy.registerData.combineData.type != 0
                || RoomProxy.registerData.combineData.resID != 0)
                {
                    //弹出合成界面
                    UI_CombineMediator.ShowCombine(RoomProxy.registerData.combineData,false);
                }
            }
        }

        /// <summary>
        /// 异步加载宠物
        /// </summary>
        /// <returns></returns>
        private IEnumerator IE_LoadPet()
        {
            petWalkLine = UnityEngine.Random.Range(3, 7);
            // Takes facility furniture from the house in the active slot; the chest furniture
            // (registerData.chest_furn) is never chosen for a pet.
            petFurn = houses[RoomProxy.curHouseNodeIdx].GetFacilitiesFurn();
            // Picking runs only if at least one non-chest piece exists; otherwise both indices
            // keep their earlier values.
            if (petFurn != null && petFurn.Any(x => x.m_Layout.uniq_id != RoomProxy.registerData.chest_furn))
            {
                // Rejection sampling: it redraws until the index lands on a non-chest piece.
                while (furnRandomIdx1 == -1 || petFurn[furnRandomIdx1].m_Layout.uniq_id == RoomProxy.registerData.chest_furn)
                {
                    furnRandomIdx1 = UnityEngine.Random.Range(0, petFurn.Count);
                }
                furnRandomIdx2 = furnRandomIdx1;
                // A second, different piece is drawn only when two or more non-chest pieces exist.
                // For [chest, sofa], both indices become 1.
                if (petFurn.Count(x => x.m_Layout.uniq_id != RoomProxy.registerData.chest_furn) > 1)
                {
                    while (furnRandomIdx1 == furnRandomIdx2 || petFurn[furnRandomIdx2].m_Layout.uniq_id == RoomProxy.registerData.chest_furn)
                    {
                        furnRandomIdx2 = UnityEngine.Random.Range(0, petFurn.Count);
                    }
                }
            }

            // Catalogue IDs of type-1 pets; IDs are removed as they are spawned, so the stranger
            // loop below only sees species not yet placed.
            List<uint> petIds = GetPetIds();
            //先加载自己的宠物
            int cmdIdx = 0;
            // Slots for the extra pets, indexed by cmdIdx; RoomPet0 is reserved for the player's
            // current pet.
            List<CMD_Enum> cmds = new List<CMD_Enum>()
            {
                CMD_Enum.RoomPet1,CMD_Enum.RoomPet2,CMD_Enum.RoomPet3,CMD_Enum.RoomPet4
            };
            LoadPet(CMD_Enum.RoomPet0, GameProxy.m_PlayerInfo.GetCurPet().id, CommonDataMgr.GetPetWearCloth(GameProxy.m_PlayerInfo.GetCurPet()).ToArray(), string.Empty);
            // Removed so the current pet's species is not spawned again below.
            petIds.Remove(GameProxy.m_PlayerInfo.GetCurPet().id);

            // Waiting a frame between spawns spreads the creation cost over several frames.
            yield return new WaitForEndOfFrame();

            //配置是8级及以上宠物移动到这个场景 
            if (GameProxy.m_PlayerInfo.playervo.lev >= 8)
            {
                //加载我有的其他宠物
                foreach (Pet p in TRoomProxy.petList)
                {
                    // cmdIdx above 3 means all four extra slots are taken.
                    if (cmdIdx > 3)
                    {
                        break;
                    }
                    // Skips owned pets that are not type 1 or whose species was already spawned.
                    if (!petIds.Contains(p.id))
                    {
                        continue;
                    }
                    LoadPet(cmds[cmdIdx], p.id, CommonDataMgr.GetPetWearCloth(p).ToArray(), string.Empty);
                    cmdIdx++;
                    petIds.Remove(p.id);
                    yield return new WaitForEndOfFrame();
                }

                //加载我没的其他宠物
                if (cmdIdx < 3)
                {
                    foreach (uint id in petIds)
                    {
                        if (cmdIdx > 3)
                        {
                            break;
                        }
                        // A return of 0 means no timed cloth exists for this species, so the pet
                        // gets no clothes.
                        uint clothId = RandomOneCloth(id);
                        LoadPet(cmds[cmdIdx], id, clothId == 0 ? null : new uint[] { clothId }, RandomOneName());
                        cmdIdx++;
                        yield return new WaitForEndOfFrame();
                    }
                }
                yield return new WaitForEndOfFrame();
            }

            // Runs after every pet has been queued for creation.
            AfterRoom3DOK();
        }

        /// <summary>
        /// 随机一个该宠物的小装饰
        /// </summary>
        /// <returns></returns>
        private uint RandomOneCloth(uint pet_id)
        {
            // Collects cloths bound to this pet ID (type1) with time > 0, taking the first
            // comma-separated value of each cloth's id field; returns 0 when none match.
            List<uint> ids = new List<uint>();
            Dictionary<string, ClothVO> tmpCloth = DataBase.GetDataDictionary<ClothVO>();
            foreach (KeyValuePair<string, ClothVO> pair in tmpCloth)
            {
                if ((uint)pair.Value.type1 == pet_id && pair.Value.time > 0)
                {
                    ids.Add(UIHelper.StringToTArray<uint>(pair.Value.id, ',')[0]);
                }
            }
            if (ids.Count <= 0)
            {
                return 0;
            }
            return ids[UnityEngine.Random.Range(0, ids.Count)];
        }

        /// <summary>
        /// 得到宠物ids
        /// </summary>
        /// <returns></returns>
        private List<uint> GetPetIds()
        {
            // Uses the first comma-separated value of each type-1 pet's id field.
            List<uint> ids = new List<uint>();
            Dictionary<string, PetVO> tmpPet = DataBase.GetDataDictionary<PetVO>();
            foreach (KeyValuePair<string, PetVO> pair in tmpPet) 
            {
                if (pair.Value.type == 1) 
                {
                    ids.Add(UIHelper.StringToTArray<uint>(pair.Value.id, ',')[0]);
                }
            }
            return ids;
        }

        /// <summary>
        /// 加载宠物
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="pet_id"></param>
        private void LoadPet(CMD_Enum cmd,uint pet_id,uint[] cloth = null,string petName = "")
        { 
            // Stays zero for RoomPet0 and for furniture pets; only RoomPet1 and RoomPet2 walk.
            Vector2 walkRange = Vector2.zero;
            StructPet sp = new StructPet();
            sp.parent = pets.gameObject;
            sp.isCheckCharacterCtr = false;
            if (cmd == CMD_Enum.RoomPet0)
            {
                // The current pet stands in world space at the camera's x and z = -5.4, turned 180
                // degrees.
                sp.pos = new Vector3(mainCamera.position.x, 0, -5.4f);
                sp.isLocalPos = false;
                sp.rotate =  new Vector3(0, 180, 0);
            }
            else if (cmd == CMD_Enum.RoomPet1 || cmd == CMD_Enum.RoomPet2)
            {
                sp.pos = Vector3.zero;
                sp.pos.z = -4.41f;
                // RoomPet1 walks in the left band and RoomPet2 in the right band, always with a
                // 0.5 gap between them. With petWalkLine 4, the bands are (-5, 0.75) and (1.25,
                // 5).
                walkRange = cmd == CMD_Enum.RoomPet1 ? new Vector2(-5, -5 + (10 - petWalkLine - 0.25f)) : new Vector2(5 - (petWalkLine - 0.25f), 5);
                sp.pos.x = UnityEngine.Random.Range(walkRange.x, walkRange.y);
                sp.isLocalPos = false;
                sp.rotate = new Vector3(0, 180, 0);
            }
            else
            {
                // RoomPet3 uses furnRandomIdx1 and RoomPet4 uses furnRandomIdx2. The position is
                // local to the furniture object; an invalid index gives a zero position and a null
                // parent.
                sp.pos = GetFurnPetPos(cmd == CMD_Enum.RoomPet3 ? furnRandomIdx1 : furnRandomIdx2);
                sp.parent = GetFurnPetGo(cmd == CMD_Enum.RoomPet3 ? furnRandomIdx1 : furnRandomIdx2);
                sp.isLocalPos = true;
                sp.rotate = new Vector3(0, 0, 0);
            }
            sp.isLocalRotate = true;
            sp.mediatorName = cmd.ToString();
            // The pet config is looked up by ID string; the prefab is the battle prefab with the
            // suffix "_room", at twice the battle scale.
            PetVO pvo = DataBase.GetData<PetVO>(pet_id.ToString());
            sp.bundle = pvo.bundle;
            sp.prefab = pvo.prefabBattle + "_room";
            sp.scale = Vector3.one * pvo.scaleBattle * 2;
            sp.petLayer = Enum_Layer.pet1;
            sp.shadowType = Shadow.ShadowType.Simple;
            sp.shadowRefreshPos = true;
            sp.shadowRefreshRate = 0;
            sp.shadowScaleFactor = 1.7f;
            sp.poseType = ClothMgr.PoseType.LikeHuman;
            sp.clothIDs = cloth;
            // createPar passes the name, slot and walk band through to the spawned pet.
            sp.createPar = new RoomPet.RoomPetData()
            {
                name = petName,
                cmd = cmd,
                walkRange = walkRange
            };
            CommonDataMgr.CreateDog(sp);
        }

        /// <summary>
        /// 得到摆放宠物的容器
        /// </summary>
        /// <param name="idx"></param>
        private GameObject GetFurnPetGo(int idx)
        {
            GameObject gameObject = null;
            // Returns null for an out-of-range index, an empty list or a null entry.
            if (idx < 0 || petFurn == null || idx >= petFurn.Count)
            {
                return gameObject;
            }
            Furn furn = petFurn[idx];
            if (furn == null)
            {
                return gameObject;
            }
            gameObject = furn.gameObject;
            return gameObject;
        }

        /// <summary>
        /// 得到宠物摆放位置,要减去高度的一半
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        private Vector3 GetFurnPetPos(int idx)
        {
            Vector3 pos = Vector3.zero;
            // Invalid input gives Vector3.zero, the furniture's local origin.
            if (idx < 0 || petFurn == null || idx >= petFurn.Count)
            {
                return pos;
            }
            Furn furn = petFurn[idx];  
            if (furn == null)
            {
                return pos;
            } 
            // The config size is parsed as x|y|z. For size 2|4|2, y becomes -1 and z becomes -0.25
            // (0.25*2 minus the 0.25 card thickness).
            Vector3 tmp = UIHelper.String2Vector3(furn.m_Config.vo.size, '|');
            pos.y -= 0.5f * tmp.y * 0.5f;
            pos.z -= 0.5f * tmp.z * 0.5f - 0.25f;//-0.25为一张纸片的厚度
            return pos;
        }

        /// <summary>
        /// 加载姓名词库
        /// </summary>
        private void LoadNameTable()
        {
            // Rebuilds the three pools; one config row can feed any of them, and empty fields are
            // skipped.
            m_ListWord1.Clear();
            m_ListWord2.Clear();
            m_ListWord3.Clear();
            Dictionary<string, RandomNameVO> tmpName = DataBase.GetDataDictionary<RandomNameVO>();
            foreach (KeyValuePair<string, RandomNameVO> pair in tmpName)
            {
                if (!string.IsNullOrEmpty(pair.Value.adjective))
                {
                    m_ListWord1.Add(pair.Value.adjective);
                }

                if (!string.IsNullOrEmpty(pair.Value.surName))
                {
                    m_ListWord2.Add(pair.Value.surName);
                }

                if (!string.IsNullOrEmpty(pair.Value.name))
                {
                    m_ListWord3.Add(pair.Value.name);
                }
            }
            // Set so RandomOneName loads the table only once.
            _nameTableLoaded = true;
        }

        /// <summary>
        /// 随机一个名字
        /// </summary>
        /// <returns></returns>
        public string RandomOneName()
        {
            if (!_nameTableLoaded) 
            {
                LoadNameTable();
            }

            // It retries until the result is non-empty. Cases 0 and 1 both give the three-part
            // form (a 50% chance); adjective+surname and surname+name get 25% each.
            string s = string.Empty;
            while (string.IsNullOrEmpty(s))
            {
                int idx = UnityEngine.Random.Range(0, 4);
                switch (idx)
                {
                    case 0:
                    case 1:
                        s = string.Format("{0}{1}{2}", GetWord1(), GetWord2(), GetWord3());
                        break;
                    case 2:
                        s = string.Format("{0}{1}", GetWord1(), GetWord2());
                        break;
                    case 3:
                        s = string.Format("{0}{1}", GetWord2(), GetWord3());
                        break;
                }
            }
            return s;
        }

        private string GetWord1()
        {
            // An empty pool yields an empty string, so the name can shrink or be empty and force
            // another retry.
            if (m_ListWord1 == null || m_ListWord1.Count <= 0) 
            {
                return string.Empty;
            }
            return m_ListWord1[UnityEngine.Random.Range(0, m_ListWord1.Count)];
        }

        private string GetWord2()
        {
            if (m_ListWord2 == null || m_ListWord2.Count <= 0)
            {
                return string.Empty;
            }
            return m_ListWord2[UnityEngine.Random.Range(0, m_ListWord2.Count)];
        }

        private string GetWord3()
        {
            if (m_ListWord3 == null || m_ListWord3.Count <= 0)
            {
                return string.Empty;
            }
            return m_ListWord3[UnityEngine.Random.Range(0, m_ListWord3.Count)];
        }

        /// <summary>
        /// 清空临时选择的家具ID们
        /// </summary>
        private void CleanTmpId()
        {
            // 0 means no pending choice for the arena; called on every CreateHouse and on
            // UIRoomCtr_CleanTmpId.
            _tmpLeftWall = 0;
            _tmpRightWall = 0;
            _tmpLeftFloor = 0;
            _tmpRightFloor = 0;
            _tmpLeftCarpet = 0;
            _tmpRightCarpet = 0;
        }

        /// <summary>
        /// 记录设置墙面、地板和地毯中的某一项的临时选中ID
        /// </summary>
        /// <param name="arenaType"></param>
        /// <param name="id"></param>
        private void TryRecordTmpId(RoomMap.SetArenaType arenaType, uint id)
        {
            // Arena types outside these six are ignored, leaving every recorded ID unchanged.
            switch (arenaType)
            {
                case RoomMap.SetArenaType.LeftFloor:
                    _tmpLeftFloor = id;
                    break;
                case RoomMap.SetArenaType.RightFloor:
                    _tmpRightFloor = id;
                    break;
                case RoomMap.SetArenaType.LeftWall:
                    _tmpLeftWall = id;
                    break;
                case RoomMap.SetArenaType.RightWall:
                    _tmpRightWall = id;
                    break;
                case RoomMap.SetArenaType.LeftCarpet:
                    _tmpLeftCarpet = id;
                    break;
                case RoomMap.SetArenaType.RightCarpet:
                    _tmpRightCarpet = id;
                    break;
            }
        }

        /// <summary>
        /// 确定当前临时选择为永久
        /// </summary>
        private void TmpYes()
        {
            // Only decoration furniture can be confirmed here; other types return without
            // dispatching.
            FurnitureVO fvo = DataBase.GetData<FurnitureVO>(_tmpSelectId.ToString());
            if (fvo.type != UI_RoomCtrProxy.FurnType.Decoration.GetHashCode())
            {
                return;//目前只有装饰类型的可以调节地板墙面
            }

            // For each side whose pending ID equals the selected ID, it dispatches
            // UIRoomCtr_TmpSetOrBack with true, which reaches EventTmpSetOrBack and applies it on
            // the current house. If both floors were previewed with the same ID, both are
            // confirmed.
            if (RoomMap.SetType.LeftOrRightFloor == (RoomMap.SetType)fvo.setType)
            {
                //左地板
                if (_tmpLeftFloor == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.LeftFloor, true }));
                }

                //右地板
                if (_tmpRightFloor == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.RightFloor, true }));
                }
            }
            else if (RoomMap.SetType.LeftOrRightWall == (RoomMap.SetType)fvo.setType)
            {
                //左墙壁
                if (_tmpLeftWall == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.LeftWall, true }));
                }

                //右墙壁
                if (_tmpRightWall == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.RightWall, true }));
                }
            }
            else if (RoomMap.SetType.Carpet == (RoomMap.SetType)fvo.setType)
            {
                //左地毯
                if (_tmpLeftCarpet == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.LeftCarpet, true }));
                }

                //右地毯
                if (_tmpRightCarpet == _tmpSelectId)
                {
                    ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpSetOrBack.ToString(),
                        new object[] { RoomMap.SetArenaType.RightCarpet, true }));
                }
            }
        }

        private RoomProxy TRoomProxy
        {
            get
            {
                // The proxy is fetched lazily from the facade under RoomCommand.NAME and cached in
                // _roomProxy.
                if (_roomProxy == null)
                {
                    _roomProxy = (RoomProxy)facade.GetProxy(RoomCommand.NAME);
                }
                return _roomProxy;
            }
        }

        /// <summary>
        /// 通知隐藏全局转圈界面
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool HideABloading(object[] args)
        {
            //加载背景音乐
            UGUItools.LoadAssetByAssetBundle<AudioClip>(Enum_Bundle.audio_bundle.ToString(), "room",
                (AudioClip back) =>
                {
                    // Once the "room" clip loads from the audio bundle, it replaces the current
                    // background music and loops.
                    BackGroundMusic.instance.StopBgSound();
                    BackGroundMusic.instance.PlayBgSound(back, true, 1.0f);
                });
            // The guide check runs two seconds later, through IE_WaitMoveCamera.
            StartCoroutine(IE_WaitMoveCamera());
            return true;
        }

        /// <summary>
        /// 引导-进农场时发生
        /// </summary>
        /// <returns></returns>
        private IEnumerator IE_WaitMoveCamera()
        {
            // Waits two seconds before checking the next guide step.
            yield return new WaitForSeconds(2);
            UI_GameGuider.CheckUIGameGuider("10051");
        }

        /// <summary>
        /// 通知查询数据返回了并处理了(Room_QueryDataOK)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventQueryDataOK(object[] args)
        {
            AfterDataOK();
            return true;
        }

        /// <summary>
        /// 通知把所有临时家具还原(UIRoomCtr_TmpBackAll)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventTmpBackAll(object[] args)
        {
            // Reverts all six arenas of the current house; the ID argument is 0 because it is a
            // revert.
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.LeftFloor, 0);
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.RightFloor, 0);
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.LeftWall, 0);
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.RightWall, 0);
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.LeftCarpet, 0);
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(false, RoomMap.SetArenaType.RightCarpet, 0);
            return true;
        }

        /// <summary>
        /// 通知临时的家具们变永久(UIRoomCtr_TmpYes)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventTmpYes(object[] args)
        {
            TmpYes();
            return true;
        }

        /// <summary>
        /// 切换编辑模式/还原/弹起或收起底部UI(Room_EnterOrExitEditMode)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventEnterOrExitEditMode(object[] args)
        {
            // Expects exactly one bool: true enters edit mode and false leaves it.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            bool b = (bool)args[0];
            RoomProxy.EditorMode = b;//设置编辑模式状态 

            // Runs after EditorMode has been updated; the room UI and pets are hidden in edit mode
            // and shown again on leaving.
            RoomCamera.Inst.AdjustCamera();
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), new object[] {!b}));
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Room_ShowOrHidePets.ToString(), new object[] {!b}));

            // Leaving edit mode discards any unconfirmed furniture.
            if (!b)
            {
                //还原
                EventBackTmpFurns(null);
            }
            return true;
        }
        
        /// <summary>
        /// 还原临时家具们(Room_BackTmpFurns)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventBackTmpFurns(object[] args)
        {
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_TmpBackAll.ToString(), null));//还原
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_CleanTmpId.ToString(), null));//清除记录
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_ShowOrHideWallFloorTip.ToString(),
                new object[] { false }));//关闭提示 

            // UIRoomCtr_TmpBackAll and UIRoomCtr_CleanTmpId above reach this class's
            // EventTmpBackAll and EventCleanTmpId. After them, nothing more is done if no
            // furniture is selected or the selection was confirmed.
            if (RoomProxy.m_SelectId == 0 || RoomProxy.m_SelectOK)
            {
                return true;
            }

            // Newly taken furniture goes back to the package; furniture already in the room has
            // its placement cancelled.
            if (RoomProxy.m_SelectNew)
            {
                //放入包裹
                ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Room_SetFurn2Package.ToString(), new object[] { RoomProxy.m_SelectId }));
            }
            else
            {
                //取消放置
                ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Room_CancelSetFurn.ToString(), new object[] { RoomProxy.m_SelectId }));
            }
            return true;
        }

        /// <summary>
        /// 是否可以点击3DObj(Room_CanClick3D)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventCanClick3D(object[] args)
        {
            // Expects exactly one bool; malformed args leave clicking as it was.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            _canClick3D = (bool) args[0];
            return true;
        }

        /// <summary>
        /// 通知有某3D物体被点击了(Farm_Click3DObj)
        /// </summary>
        /// <param name="args"></param>
        private bool EventClick3DObj(object[] args)
        {
            // Clicks are ignored in a friend's room or in edit mode.
            if (!RoomProxy.registerData.is_mine || RoomProxy.EditorMode)
            {
                return true;
            }

            if (args == null || args.Length != 1)
            {
                return true;
            }

            FarmClick.Click3DInfo curInfo3D = (FarmClick.Click3DInfo)args[0];
            // A collider on the ActThings layer only shows a not-yet-open message.
            if (curInfo3D.col.gameObject.layer == LayerMask.NameToLayer(Enum_Layer.ActThings.ToString()))
            {
                MessageBox.SendSimpleMsg("暂未开放");
            }

            return true;
        }

        /// <summary>
        /// 点击房间的某个家具(UIRoomCtr_SelectOneFurn)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventSelectOneFurn(object[] args)
        {
            // Expects two args: the furniture string "id,x,y,z,r", of which only id is used, and
            // an int arena type.
            if (args == null || args.Length != 2)
            {
                return true;
            }

            string furn = (string)args[0];//家具信息:id,x,y,z,r
            uint id = UIHelper.StringToTArray<uint>(furn, ',')[0];
            RoomMap.SetArenaType type = (RoomMap.SetArenaType)((int)args[1]);
            // The ID is recorded first (only for the six wall, floor and carpet arenas), then the
            // furniture is added to the current house.
            TryRecordTmpId(type, id);
            houses[RoomProxy.curHouseNodeIdx].AddOneFurniture(id, type);
            return true;
        }

        /// <summary>
        /// 清除记录(UIRoomCtr_CleanTmpId)
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventCleanTmpId(object[] args)
        {
            CleanTmpId();
            return true;
        }
        
        /// <summary>
        /// 设置一个家具到场景和取消设置一个家具(UIRoomCtr_TmpSetOrBack)
        /// </summary>
        /// <param name="args"></param>
        private bool EventTmpSetOrBack(object[] args)
        {
            // Expects two args: an arena type and a bool, where true applies and false reverts.
            if (args == null || args.Length != 2)
            {
                return true;
            }
            RoomMap.SetArenaType type = (RoomMap.SetArenaType)((int)args[0]);
            bool setOrBack = (bool)args[1];
            // On revert, that arena's pending ID is cleared so TmpYes will not confirm it.
            if (!setOrBack)
            {
                switch (type)
                {
                    case RoomMap.SetArenaType.LeftWall:
                        _tmpLeftWall = 0;
                        break;
                    case RoomMap.SetArenaType.RightWall:
                        _tmpRightWall = 0;
                        break;
                    case RoomMap.SetArenaType.LeftFloor:
                        _tmpLeftFloor = 0;
                        break;
                    case RoomMap.SetArenaType.RightFloor:
                        _tmpRightFloor = 0;
                        break;
                    case RoomMap.SetArenaType.LeftCarpet:
                        _tmpLeftCarpet = 0;
                        break;
                    case RoomMap.SetArenaType.RightCarpet:
                        _tmpRightCarpet = 0;
                        break;
                }
            }
            // Applies or reverts the arena on the current house using the static _tmpSelectId.
            houses[RoomProxy.curHouseNodeIdx].SetOrBackDecoration(setOrBack, type, _tmpSelectId);
            return true;
        }

        /// <summary>
        /// 去某楼层
        /// </summary>
        /// <param name="f"></param>
        private void ToFloor(int f)
        {
            // UpDowning stays true until IE_ToFloor lands the camera. The string form of
            // StopCoroutine only stops coroutines started by name, so the string StartCoroutine
            // keeps a single transition running.
            RoomProxy.UpDowning = true;
            StopCoroutine("IE_ToFloor");
            StartCoroutine("IE_ToFloor", f);
        }

        private IEnumerator IE_ToFloor(int f)
        {
            // Builds the target floor in the other slot: (idx + 1) % 2 alternates 0 and 1.
            CreateHouse((RoomProxy.curHouseNodeIdx + 1) % 2, f);
            yield return new WaitForEndOfFrame();
            Vector3 pos = Camera.main.transform.position;
            // The target height is 3.38 + 4.6 per floor, so floor 2 gives 12.58.
            pos.y = 3.38f + f * 4.6f;//摄像机终点
            while (!RoomMap.Vector3Equal(pos, Camera.main.transform.position, 0.01f))
            {
                // Each frame it eases toward the target by deltaTime*5 until within 0.01, then
                // snaps exactly to the target.
                Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, pos, Time.deltaTime * 5);
                yield return new WaitForEndOfFrame();
            }
            Camera.main.transform.position = pos;
            RoomProxy.UpDowning = false;
        }

        /// <summary>
        /// 创建房间
        /// </summary>
        /// <param name="houseNodeIdx"></param>
        /// <param name="floor"></param>
        private void CreateHouse(int houseNodeIdx,int floor)
        {
            // Pending IDs are cleared and the active slot and floor are stored before the grid
            // refresh and map reset that follow.
            CleanTmpId();//清除记录
            RoomProxy.curHouseNodeIdx = houseNodeIdx;
            RoomProxy.curFloor = floor;
            
            TRoomProxy.GetRoomGrid.RefreshPos();
            RoomProxy.ResetMapStartPosY();

            // A slot that already holds this floor's house is reused; the early return skips
            // rebuilding and pet loading.
            if (houses[RoomProxy.curHouseNodeIdx] != null && houses[RoomProxy.curHouseNodeIdx].floor == RoomProxy.curFloor)
            {
                return;
            }

            //要重置地图开关
            RoomProxy.ResetMapFlag();
            // Clones the hidden prefab under the slot's node and moves the node to the proxy's Y
            // offset.
            houses[RoomProxy.curHouseNodeIdx] = UIHelper.CloneT<RoomHouse>(houseNode[RoomProxy.curHouseNodeIdx],
                housePrefab.gameObject, 1.0f, true,false,true);
            houseNode[RoomProxy.curHouseNodeIdx].position = new Vector3(0, RoomProxy.GetHouseYOffset, 0);
            // Pets load only after the house reports that Init is complete.
            houses[RoomProxy.curHouseNodeIdx].Init(RoomProxy.curFloor, () =>
            {
                StartCoroutine(IE_LoadPet());
            });
        }
    }
}
