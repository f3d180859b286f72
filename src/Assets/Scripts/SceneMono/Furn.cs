/*
 * Controls one piece of furniture in a room and keeps a static list of all live pieces. InitData
 * loads the model and either puts a saved piece on its recorded cells or drops a new one on the
 * first free cells and selects it. Each piece listens to the same room events, and most handlers
 * act only on a click on its own collider or while it is selected. Moving follows clicked
 * surfaces, confirming asks the room proxy to put the piece down, cancelling restores it, and
 * packing takes it off and destroys it. Cells are marked in the current surface's map under the
 * instance id.
 */
using System;
using System.Collections.Generic;
using proto;
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间里的一件家具: 按布置表摆在墙面或地面的格子上; 编辑模式下点中它 (或从家具列表新拿出来) 时被选中,
    /// 点墙面地面把它移过去, 确定后请求放下, 取消后回原位, 回收时请求收起; 设施可以换成同类的另一件;
    /// 不在编辑模式时点设施打开对应的合成, 在好友房间点有宝箱的家具打开宝箱
    /// </summary>
    public class Furn : ViewBasic
    {
        public class FurnitureConfig
        {
            public RoomMap.SetType setType;     // 摆放方式
            public uint type;                   // 家具ID
            public RoomMap.IVector3 size;       // 长高宽占的格数
            public FurnitureVO vo;
        }

        public class FurnInitData
        {
            public bool isSeted;                // 布置表里已摆放的 (新拿出来还没放下的为 false)
        }

        public FurnitureConfig m_Config;
        public FurnitureLayout m_Layout;
        public FurnInitData m_InitData = new FurnInitData();

        /// <summary>
        /// Shared by all instances, in creation order. It is used to find the facility to swap and
        /// to stop two new pieces from claiming the same uniq id.
        /// </summary>
        private static List<Furn> s_Furns = new List<Furn>();

        private BoxCollider _col;
        private GameObject _model;
        private GameObject _chest;
        /// <summary>
        /// Counts model loads so that a late callback from an earlier request can be dropped.
        /// </summary>
        private int _modelLoadIdx = 0;

        private RoomMap.SetArenaType _arena = RoomMap.SetArenaType.Floor;  // 当前所在的面
        private RoomMap.IVector3 _pos;                                     // 当前所在的格子
        private RoomMap.SetArenaType _oriArena;                            // 选中前的位置, 取消时回去
        private RoomMap.IVector3 _oriPos;
        private FurnitureConfig _oriConfig;                                // 更换设施前的家具, 取消时换回
        private bool _selected = false;                                    // 正在编辑
        private bool _waitUniqID = false;                                  // 已请求放下新家具, 等布置返回的 uniq_id

        private RoomProxy _roomProxy;

        private RoomProxy TRoomProxy
        {
            get
            {
                if (_roomProxy == null)
                    _roomProxy = (RoomProxy)facade.GetProxy(RoomCommand.NAME);
                return _roomProxy;
            }
        }

        /// <summary>
        /// The instance id is this piece's owner key in the map flags, so its cells can be cleared
        /// and set without touching other pieces' cells.
        /// </summary>
        private int Owner { get { return GetInstanceID(); } }

        /// <summary>
        /// Map and Footprint both follow _arena, so _arena must be set before either is read for a
        /// new position.
        /// </summary>
        private RoomMap Map { get { return RoomProxy.GetMap(_arena); } }

        private RoomMap.IVector3 Footprint { get { return Map.Footprint(m_Config.size); } }

        protected override void GameAwake()
        {
            s_Furns.Add(this);
            gameObject.layer = (int)Enum_Layer.Furniture;
            _col = gameObject.AddComponent<BoxCollider>();

            facade.AddEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
            facade.AddEvent(Event_Enum.Room_SetFurn2Pos.ToString(), EventSetFurn2Pos);
            facade.AddEvent(Event_Enum.Room_SetOneFurn.ToString(), EventSetOneFurn);
            facade.AddEvent(Event_Enum.Room_CancelSetFurn.ToString(), EventCancelSetFurn);
            facade.AddEvent(Event_Enum.Room_SetFurn2Package.ToString(), EventSetFurn2Package);
            facade.AddEvent(Event_Enum.Room_SetFurnUniqID.ToString(), EventSetFurnUniqID);
            facade.AddEvent(Event_Enum.UIRoomCtr_ChangeFacilities.ToString(), EventChangeFacilities);
            facade.AddEvent(Event_Enum.UIRoomCtr_CancelFacilities.ToString(), EventCancelFacilities);
            facade.AddEvent(Event_Enum.Room_Delete3DChest.ToString(), EventDelete3DChest);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), EventClick3DObj);
            facade.RemoveEvent(Event_Enum.Room_SetFurn2Pos.ToString(), EventSetFurn2Pos);
            facade.RemoveEvent(Event_Enum.Room_SetOneFurn.ToString(), EventSetOneFurn);
            facade.RemoveEvent(Event_Enum.Room_CancelSetFurn.ToString(), EventCancelSetFurn);
            facade.RemoveEvent(Event_Enum.Room_SetFurn2Package.ToString(), EventSetFurn2Package);
            facade.RemoveEvent(Event_Enum.Room_SetFurnUniqID.ToString(), EventSetFurnUniqID);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_ChangeFacilities.ToString(), EventChangeFacilities);
            facade.RemoveEvent(Event_Enum.UIRoomCtr_CancelFacilities.ToString(), EventCancelFacilities);
            facade.RemoveEvent(Event_Enum.Room_Delete3DChest.ToString(), EventDelete3DChest);

            s_Furns.Remove(this);
            // Destroying a piece releases its cells and, if it was being edited, detaches the
            // shadow; packing relies on this through Destroy.
            if (m_Config != null && Map != null)
            {
                Map.ClearFlag(Owner);
            }
            if (_selected && FurnitureShadow.Inst != null)
            {
                FurnitureShadow.Inst.Follow(null);
            }
        }

        /// <summary>
        /// 摆好布置表里的家具; 新拿出来的家具摆到第一个空位并选中
        /// </summary>
        public void InitData(FurnitureConfig config, FurnitureLayout layout)
        {
            m_Config = config;
            m_Layout = layout;
            if (m_Layout.place == null)
                m_Layout.place = new Place();
            // Only the low 32 bits of uniq_id decide whether the piece is already placed; a layout
            // with those bits at zero is treated as new.
            m_InitData.isSeted = (m_Layout.uniq_id & 0xFFFFFFFF) != 0;
            LoadModel();

            if (m_InitData.isSeted)
            {
                _arena = PlaceArena(m_Layout.place.type);
                Vec3 p = m_Layout.place.pos ?? new Vec3();
                // The saved cell is clamped to the surface for this footprint before it is used.
                _pos = Map.ClampPos(new RoomMap.IVector3(p.x, p.y, p.z), Footprint);
                PlaceAt();
                Map.SetFlag(_pos, Footprint, Owner);
                // A chest is shown only when the room names a chest piece (nonzero) and that piece
                // is this one.
                if (RoomProxy.registerData.chest_furn != 0 && m_Layout.uniq_id == RoomProxy.registerData.chest_furn)
                {
                    LoadChest();
                }
            }
            else
            {
                // A new piece starts on the default surface for its kind: the back wall for wall
                // items, the floor otherwise.
                _arena = PlaceArena((int)RoomMap.SetArenaType.None);
                _pos = Map.FindFreePos(Footprint, Owner);
                // When no free cells are found (x below zero), the piece starts at cell 0,0,0
                // anyway.
                if (_pos.x < 0)
                    _pos = new RoomMap.IVector3(0, 0, 0);
                PlaceAt();
                Select(true);
            }
        }

        /// <summary>
        /// 把当前位置记到布置里
        /// </summary>
        public void RefreshSaveDataPos()
        {
            m_Layout.place.type = (int)_arena;
            m_Layout.place.pos = new Vec3 { x = _pos.x, y = _pos.y, z = _pos.z };
        }

        /// <summary>
        /// 当前位置放得下 (不出界, 不和别的家具重叠)
        /// </summary>
        public bool CanSetHere()
        {
            return m_Config != null && Map.CanSet(_pos, Footprint, Owner);
        }

        /// <summary>
        /// 占的格子区域 (给影子用): 所在的面, 格子和格数
        /// </summary>
        public void GetArea(out RoomMap map, out RoomMap.IVector3 pos, out RoomMap.IVector3 footprint)
        {
            map = Map;
            pos = _pos;
            footprint = Footprint;
        }

        // 布置的面: 墙上的家具只能在三面墙上, 其余在地面
        private RoomMap.SetArenaType PlaceArena(int placeType)
        {
            // Wall items keep a Left or Right surface, and any other value becomes the back wall;
            // everything else always goes on the floor.
            RoomMap.SetArenaType t = (RoomMap.SetArenaType)placeType;
            if (m_Config.setType == RoomMap.SetType.Wall)
                return (t == RoomMap.SetArenaType.Left || t == RoomMap.SetArenaType.Right) ? t : RoomMap.SetArenaType.Wall;
            return RoomMap.SetArenaType.Floor;
        }

        private bool ArenaAllowed(RoomMap.SetArenaType t)
        {
            if (m_Config.setType == RoomMap.SetType.Wall)
                return t == RoomMap.SetArenaType.Wall || t == RoomMap.SetArenaType.Left || t == RoomMap.SetArenaType.Right;
            return t == RoomMap.SetArenaType.Floor;
        }

        // 移到当前格子: 贴着所在的面, 朝向房间里
        private void PlaceAt()
        {
            float len = RoomProxy.MapGridUnityLen;
            // This is half the size in world units. For example, size 2×1×1 at 0.5 per cell gives
            // a half of 0.5, 0.25, 0.25.
            Vector3 half = new Vector3(m_Config.size.x, m_Config.size.y, m_Config.size.z) * len * 0.5f;
            Vector3 world = Map.GridToWorld(_pos, Footprint);
            float rotY = 0;
            // Each case offsets the piece from its cell position by half its size, so it rests on
            // its surface. Floor pieces rise by half their height, back-wall pieces shift by half
            // their depth along z, and side-wall pieces shift by half their depth along x and turn
            // 90 degrees.
            switch (_arena)
            {
                case RoomMap.SetArenaType.Floor:
                    world.y += half.y;
                    break;
                case RoomMap.SetArenaType.Wall:
                    world.z -= half.z;
                    break;
                case RoomMap.SetArenaType.Left:
                    world.x += half.z;
                    rotY = 90;
                    break;
                case RoomMap.SetArenaType.Right:
                    world.x -= half.z;
                    rotY = -90;
                    break;
            }
            transform.position = world;
            transform.rotation = Quaternion.Euler(0, rotY, 0);
            // Each collider side is at least 0.1, so a size with a zero side stays clickable. The
            // 2×1×1 example gives 1, 0.5, 0.5.
            _col.size = new Vector3(Math.Max(half.x * 2, 0.1f), Math.Max(half.y * 2, 0.1f), Math.Max(half.z * 2, 0.1f));

            if (_selected && FurnitureShadow.Inst != null)
            {
                FurnitureShadow.Inst.Follow(this);
            }
        }

        private void LoadModel()
        {
            int idx = ++_modelLoadIdx;
            gameObject.name = m_Config.vo.id;
            UGUItools.LoadAssetByAssetBundle<GameObject>(m_Config.vo.bundle, m_Config.vo.prefab, (obj) =>
            {
                // Comparing this with null catches a destroyed component. A stale index means a
                // newer load has started, for example after a facility swap or cancel, so load 1
                // finishing after load 2 began is ignored.
                if (this == null || idx != _modelLoadIdx)
                    return;
                // The old model is destroyed only when its replacement arrives.
                if (_model != null)
                    Destroy(_model);
                _model = UIHelper.CloneGo(transform, obj);
                Utils.ShaderTools.ForceShaderSpecifyObj(_model);
            });
        }

        private void LoadChest()
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.item_bundle.ToString(), "Item_AwardBox_2", (obj) =>
            {
                // The chest loads once; a second callback, or one arriving after the piece is
                // destroyed, does nothing.
                if (this == null || _chest != null)
                    return;
                _chest = UIHelper.CloneGo(transform, obj);
                _chest.transform.localPosition = new Vector3(0, m_Config.size.y * RoomProxy.MapGridUnityLen * 0.5f, 0);
            });
        }

        #region 选中
        private void Select(bool isNew)
        {
            _selected = true;
            // The position at selection time is kept for cancel. The piece's cells are released
            // while it moves, and confirm or cancel marks them again.
            _oriArena = _arena;
            _oriPos = _pos;
            // These static RoomProxy fields hold the single current selection. A nonzero id with
            // m_SelectOK false keeps other pieces from being selected.
            RoomProxy.m_SelectId = m_Config.type;
            RoomProxy.m_SelectNew = isNew;
            RoomProxy.m_SelectOK = false;
            RoomProxy.m_SelectFacilities = false;
            Map.ClearFlag(Owner);
            if (FurnitureShadow.Inst != null)
                FurnitureShadow.Inst.Follow(this);
            // The recycle button is offered only for a placed piece that is not a facility.
            ShowTip(!isNew && m_Config.vo.type != (int)UI_RoomCtrProxy.FurnType.Facilities);
        }

        private void Deselect()
        {
            _selected = false;
            RoomProxy.m_SelectId = 0;
            RoomProxy.m_SelectOK = true;
            RoomProxy.m_SelectNew = false;
            RoomProxy.m_SelectFacilities = false;
            if (FurnitureShadow.Inst != null)
                FurnitureShadow.Inst.Follow(null);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_ShowOrHideFurnTip.ToString(), false));
        }

        // 家具旁的确定/取消/回收按钮
        private void ShowTip(bool recycle)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_ShowOrHideFurnTip.ToString(), true, transform.position, recycle));
        }
        #endregion

        #region 事件
        private bool EventClick3DObj(object[] args)
        {
            if (args == null || args.Length != 1 || m_Config == null)
                return true;
            FarmClick.Click3DInfo info = (FarmClick.Click3DInfo)args[0];
            // Every piece listens to the same click event, so each one checks that the hit
            // collider is its own.
            if (info.col != _col)
                return true;

            // In someone else's room, the only action is opening the chest on the piece that has
            // one.
            if (!RoomProxy.registerData.is_mine)
            {
                if (_chest != null)
                    TRoomProxy.ShowChestUI();
                return true;
            }

            if (RoomProxy.EditorMode)
            {
                // In edit mode, a click is ignored on the piece already selected, while another
                // piece is mid-edit, and on pieces the proxy says cannot be clicked.
                if (_selected || (RoomProxy.m_SelectId != 0 && !RoomProxy.m_SelectOK) || !TRoomProxy.FurnCanClick(m_Config.vo.id))
                    return true;
                Select(false);
            }
            else if (m_Config.vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities)
            {
                // Outside edit mode, a facility moves the camera to itself and opens the combine
                // screen that matches its flag; a flag with no combine type does nothing.
                UI_CombineProxy.CombineType combineType = UI_CombineProxy.FacilityType2CombineType((UI_RoomCtrProxy.FacilityType)m_Config.vo.flag);
                if (combineType == UI_CombineProxy.CombineType.None)
                    return true;
                facade.DispatchEvent(new GameEvent(Event_Enum.Room_EnterOrExitMakingCamera.ToString(), true, transform.position));
                UI_CombineMediator.ShowCombine(new UI_Combine.CombineInitData() { type = combineType }, false);
            }
            return true;
        }

        private bool EventSetFurn2Pos(object[] args)
        {
            // Only the selected piece moves, and never during a facility swap, which keeps its
            // spot.
            if (!_selected || RoomProxy.m_SelectFacilities || args == null || args.Length != 1)
                return true;
            RoomMap.RayClickPos rayPos = (RoomMap.RayClickPos)args[0];
            // Clicks on a surface this kind cannot use are ignored, so a floor piece never lands
            // on a wall.
            if (!ArenaAllowed(rayPos.wallType))
                return true;
            _arena = rayPos.wallType;
            _pos = Map.WorldToGrid(rayPos.pos, Footprint);
            PlaceAt();
            ShowTip(!RoomProxy.m_SelectNew && m_Config.vo.type != (int)UI_RoomCtrProxy.FurnType.Facilities);
            return true;
        }

        private bool EventSetOneFurn(object[] args)
        {
            if (!_selected)
                return true;
            // A facility swap keeps the old place and uniq id, sends the new type, and always
            // waits for a reply, with no fit check. The cells are cleared and marked again because
            // the footprint may have changed with the new size.
            if (RoomProxy.m_SelectFacilities)
            {
                TRoomProxy.PutOnFurn(m_Layout.place, m_Config.type, m_Layout.uniq_id);
                _waitUniqID = true;
                Map.ClearFlag(Owner);
                Map.SetFlag(_pos, Footprint, Owner);
            }
            else
            {
                // If the spot does not fit, the piece stays selected and nothing is sent.
                if (!CanSetHere())
                    return true;
                Place place = new Place()
                {
                    type = (int)_arena,
                    floor = m_Layout.place.floor,
                    pos = new Vec3 { x = _pos.x, y = _pos.y, z = _pos.z }
                };
                // A new piece sends uniq id 0 and waits for an id; a placed piece reuses its own
                // id and waits for nothing.
                TRoomProxy.PutOnFurn(place, m_Config.type, m_InitData.isSeted ? m_Layout.uniq_id : 0);
                _waitUniqID = !m_InitData.isSeted;
                Map.SetFlag(_pos, Footprint, Owner);
            }
            RoomProxy._lastSetFurnId = m_Config.type;
            Deselect();
            return true;
        }

        private bool EventSetFurnUniqID(object[] args)
        {
            if (!_waitUniqID || args == null || args.Length != 1)
                return true;
            ulong uniq = (ulong)args[0];
            // The reply is claimed only by a waiting piece whose type matches the id, and only if
            // no other piece holds that id yet. With two new pieces of the same type waiting, the
            // first listener to run takes the id and the other keeps waiting.
            if (RoomProxy.UniqID2ID(uniq) != m_Config.type || s_Furns.Exists(x => x != this && x.m_Layout != null && x.m_Layout.uniq_id == uniq))
                return true;
            _waitUniqID = false;
            m_Layout.uniq_id = uniq;
            m_InitData.isSeted = true;
            // Once the id is known, the current surface and cell are written into the layout.
            RefreshSaveDataPos();
            return true;
        }

        private bool EventCancelSetFurn(object[] args)
        {
            if (!_selected)
                return true;
            // During a facility swap, cancelling means putting the old facility back.
            if (RoomProxy.m_SelectFacilities)
                return EventCancelFacilities(args);
            _arena = _oriArena;
            _pos = _oriPos;
            PlaceAt();
            // At its original spot the cells are marked again. For a new piece, that spot is where
            // InitData dropped it, so the piece is not destroyed.
            Map.SetFlag(_pos, Footprint, Owner);
            Deselect();
            return true;
        }

        private bool EventSetFurn2Package(object[] args)
        {
            if (!_selected)
                return true;
            // Only a placed piece asks the room proxy to take it off; a new piece that was never
            // placed is just destroyed.
            if (m_InitData.isSeted)
            {
                TRoomProxy.TakeOffFurn(m_Layout.uniq_id);
            }
            Deselect();
            Destroy(gameObject);
            return true;
        }

        // 更换设施: 同类设施中第一件换成选中的那件, 房间里还没有这类设施时把它当新家具拿出来
        private bool EventChangeFacilities(object[] args)
        {
            if (args == null || args.Length != 2 || m_Config == null || !RoomProxy.registerData.is_mine)
                return true;
            string id = (string)args[0];
            int flag = (int)args[1];
            // Every piece runs this search and gets the same result: the first facility with this
            // flag on the current floor that is not waiting for an id.
            Furn target = s_Furns.Find(x => x.m_Config != null && !x._waitUniqID && x.m_Layout.place.floor == RoomProxy.curFloor
                && x.m_Config.vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities && x.m_Config.vo.flag == flag);
            if (target == null)
            {
                // When no such facility is in the room, only the first configured piece in the
                // list asks the room UI to bring out the chosen item as new, so the request goes
                // out once rather than once per piece.
                if (s_Furns.Find(x => x.m_Config != null) == this)
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIRoomCtr_SelectOneFurn.ToString(), id, (int)RoomMap.SetArenaType.None));
                return true;
            }
            // Only the found piece swaps, and not while it is already being edited.
            if (target != this || _selected)
                return true;

            FurnitureVO vo = DataBase.GetData<FurnitureVO>(id);
            // An unknown id, or the item already shown, changes nothing.
            if (vo == null || vo.id == m_Config.vo.id)
                return true;
            _oriConfig = m_Config;
            m_Config = new FurnitureConfig()
            {
                setType = (RoomMap.SetType)vo.setType,
                type = UIHelper.StringToTArray<uint>(vo.id, ',')[0],
                size = new RoomMap.IVector3(UIHelper.String2Vector3(vo.size, '|')),
                vo = vo,
            };
            LoadModel();
            // Selection is set up by hand rather than through Select, so the cells stay marked and
            // the shadow is not attached. m_SelectFacilities switches confirm and cancel to the
            // swap paths.
            _selected = true;
            _oriArena = _arena;
            _oriPos = _pos;
            RoomProxy.m_SelectId = m_Config.type;
            RoomProxy.m_SelectNew = false;
            RoomProxy.m_SelectOK = false;
            RoomProxy.m_SelectFacilities = true;
            ShowTip(false);
            return true;
        }

        private bool EventCancelFacilities(object[] args)
        {
            if (!_selected || !RoomProxy.m_SelectFacilities || _oriConfig == null)
                return true;
            // The old config comes back first because Footprint is derived from it; the cells are
            // then released and marked again with that size.
            m_Config = _oriConfig;
            _oriConfig = null;
            LoadModel();
            Map.ClearFlag(Owner);
            Map.SetFlag(_pos, Footprint, Owner);
            Deselect();
            return true;
        }

        private bool EventDelete3DChest(object[] args)
        {
            if (args == null || args.Length != 1 || m_Layout == null)
                return true;
            // Only the piece whose uniq id matches drops its chest.
            if ((ulong)args[0] == m_Layout.uniq_id && _chest != null)
            {
                Destroy(_chest);
                _chest = null;
            }
            return true;
        }
        #endregion
    }
}
