/*
 * Builds and runs the 3D view of one room floor: it finds the wall, floor and carpet anchors in
 * its own hierarchy, then loads every furniture layout the room proxy holds for that floor.
 * Loading starts only once both GameAwake and Init have run, whichever comes last. Any of the six
 * decoration slots with no layout gets a default entry. When visiting another player's room that
 * has a chest, the chest is assigned to a random piece of furniture. Layouts are sorted and
 * created a few per frame. Clicks on walls while a piece is selected are turned into placement
 * events.
 */
namespace melbeVo {
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using proto;


public class RoomHouse : ViewBasic
{
    /// <summary>
    /// Floor index this view shows; it is compared with RoomProxy.curFloor to decide whether clicks
    /// belong to this room.
    /// </summary>
    public int floor = 0;

    /// <summary>
    /// Parent of every cloned Furn, and the root scanned by GetFacilitiesFurn and OutputFurnitures.
    /// </summary>
    private Transform furnituresParent = null;

    /// <summary>
    /// Materials are set in GameAwake only when a renderer has at least two materials (slot 0 is
    /// the wall, slot 1 the floor); otherwise they stay null.
    /// </summary>
    Material leftWall;
    Material rightWall;
    Material leftFloor;
    Material rightFloor;
    /// <summary>
    /// Anchors that cloned carpet prefabs are parented under.
    /// </summary>
    Transform leftCarpet;
    Transform rightCarpet;

    /// <summary>
    /// Both flags must be true before TryWork loads furniture.
    /// </summary>
    bool _awaked = false;
    bool _inited = false;

    /// <summary>
    /// Called once the coroutine has run CreateOneFurn for every layout.
    /// </summary>
    private System.Action furnsLoadedCallback = null;

    #region property

    RoomProxy _roomProxy = null;

    /// <summary>
    /// The proxy is looked up lazily and cached; if GetProxy returns null, the lookup runs again on
    /// the next access.
    /// </summary>
    private RoomProxy TRoomProxy
    {
        get{
            if(null == _roomProxy)
                _roomProxy = (RoomProxy)facade.GetProxy(RoomCommand.NAME);
            return _roomProxy;
        }
    }
    #endregion

    protected override void GameAwake()
    {
        // Every lookup below must run before TryWork, because CreateOneFurn uses these fields.
        furnituresParent = transform.FindChild("Furnitures");

        MeshRenderer mat0 = transform.FindChild("RoomWall/floor_01").GetComponent<MeshRenderer>();
        MeshRenderer mat1 = transform.FindChild("RoomWall/floor").GetComponent<MeshRenderer>();

        if (mat0.materials.Length >= 2)
        {
            leftWall = mat0.materials[0];
            leftFloor = mat0.materials[1];
        }

        if (mat1.materials.Length >= 2)
        {
            rightWall = mat1.materials[0];
            rightFloor = mat1.materials[1];
        }

        leftCarpet = transform.FindChild("leftCarpet");
        rightCarpet = transform.FindChild("rightCarpet");

        ((IEventDispatcher)facade).AddEvent(Event_Enum.Farm_Click3DObj.ToString(), new System.Func<object[], bool>(EventClick3DObj));

        // If Init already ran, this call starts loading; otherwise Init will start it.
        _awaked = true;
        TryWork();
    }

    protected override void GameOnDestroy()
    {
        ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Farm_Click3DObj.ToString(), new System.Func<object[], bool>(EventClick3DObj));
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }

    public void Init(int _floor, System.Action _furnsLoadedCallback = null)
    {
        floor = _floor;
        furnsLoadedCallback = _furnsLoadedCallback;
        _inited = true;
        TryWork();
    }

    void TryWork()
    {
        // Runs only after both GameAwake and Init; each call that passes the check loads the
        // floor's furniture again.
        if (!_awaked || !_inited) return;
        LoadSetFurnitures();
    }

    /// <summary>
    /// Always returns true. It acts only when this room is the current floor, an item is selected
    /// (m_SelectId not 0) and not yet confirmed, and args holds exactly one Click3DInfo.
    /// </summary>
    bool EventClick3DObj(params object[] args)
    {
        if (floor != RoomProxy.curFloor)
            return true;

        if (RoomProxy.m_SelectId == 0 || RoomProxy.m_SelectOK)
            return true;

        if (args == null || args.Length != 1)
            return true;

        FarmClick.Click3DInfo click3DInfo = (FarmClick.Click3DInfo)args[0];

        // Only wall-layer hits are forwarded; the hit point and the wall side taken from the layer
        // are sent as Room_SetFurn2Pos.
        if (RoomMap.IsWallLayer(click3DInfo.col.gameObject.layer))
        {
            RoomMap.RayClickPos rayPos = new RoomMap.RayClickPos();
            rayPos.pos = click3DInfo.pos;
            rayPos.wallType = RoomMap.WallLayer2WallEnum(click3DInfo.col.gameObject.layer);
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Room_SetFurn2Pos.ToString(), new object[] { rayPos }));
        }

        return true;
    }

    /// <summary>
    /// Swaps the main texture of the matching wall or floor material; carpet and other arena types
    /// are ignored here.
    /// </summary>
    void ChangeDecoration(RoomMap.SetArenaType setType, Texture tex)
    {
        switch (setType)
        {
            case RoomMap.SetArenaType.LeftWall:
                leftWall.SetTexture("_MainTex", tex);
                break;
            case RoomMap.SetArenaType.RightWall:
                rightWall.SetTexture("_MainTex", tex);
                break;
            case RoomMap.SetArenaType.LeftFloor:
                leftFloor.SetTexture("_MainTex", tex);
                break;
            case RoomMap.SetArenaType.RightFloor:
                rightFloor.SetTexture("_MainTex", tex);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With set true, asks the proxy to put item id into the slot's current layout. With set false,
    /// rebuilds the slot's current look from its layout.
    /// </summary>
    public void SetOrBackDecoration(bool set, RoomMap.SetArenaType setType, uint id = 0)
    {
        if (set) //设置
        {
            FurnitureLayout layout = TRoomProxy.GetFurnLayoutBySetType(setType, floor);
            layout.place.type = setType.GetHashCode();
            layout.place.floor = floor;
            TRoomProxy.PutOnFurn(layout.place, id, layout.uniq_id);
        }
        else //撤销
        {
            FurnitureLayout layout = TRoomProxy.GetFurnLayoutBySetType(setType, floor);
            // An empty slot (uniq_id 0) falls back to the default wall, floor or carpet id, so
            // reverting always shows something.
            if (layout.uniq_id == 0)
            {
                layout.uniq_id = RoomProxy.ID2UniqID(GetDecorationDefaultID(setType));
                layout.place.floor = floor;
                layout.place.type = setType.GetHashCode();
            }
            CreateOneFurn(layout);
        }
    }

    /// <summary>
    /// Maps the six decoration slots to their default item ids; any other arena gives 0.
    /// </summary>
    uint GetDecorationDefaultID(RoomMap.SetArenaType setType)
    {
        switch (setType)
        {
            case RoomMap.SetArenaType.LeftFloor:
            case RoomMap.SetArenaType.RightFloor:
                return RoomProxy.DefaultDecorationFloor;
            case RoomMap.SetArenaType.LeftWall:
            case RoomMap.SetArenaType.RightWall:
                return RoomProxy.DefaultDecorationWall;
            case RoomMap.SetArenaType.LeftCarpet:
            case RoomMap.SetArenaType.RightCarpet:
                return RoomProxy.DefaultDecorationCarpet;
            default:
                return 0;
        }
    }

    void LoadSetFurnitures()
    {
        List<FurnitureLayout> setFurns = TRoomProxy.GetFurnLayoutByFloor(floor);

        // Each of the six checks appends a default layout only when the slot has no entry with a
        // nonzero uniq_id.
        int idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.LeftWall.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationWall), place = new Place() { floor = floor, type = RoomMap.SetArenaType.LeftWall.GetHashCode() } });
        idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.RightWall.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationWall), place = new Place() { floor = floor, type = RoomMap.SetArenaType.RightWall.GetHashCode() } });
        idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.LeftFloor.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationFloor), place = new Place() { floor = floor, type = RoomMap.SetArenaType.LeftFloor.GetHashCode() } });
        idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.RightFloor.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationFloor), place = new Place() { floor = floor, type = RoomMap.SetArenaType.RightFloor.GetHashCode() } });

        idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.LeftCarpet.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationCarpet), place = new Place() { floor = floor, type = RoomMap.SetArenaType.LeftCarpet.GetHashCode() } });

        idx = setFurns.FindIndex(x => x.place.type == RoomMap.SetArenaType.RightCarpet.GetHashCode() && x.uniq_id != 0);
        if (idx == -1)
            setFurns.Add(new FurnitureLayout() { uniq_id = RoomProxy.ID2UniqID(RoomProxy.DefaultDecorationCarpet), place = new Place() { floor = floor, type = RoomMap.SetArenaType.RightCarpet.GetHashCode() } });

        //初始化宝箱的位置
        if (!RoomProxy.registerData.is_mine &&
            RoomProxy.registerData.chest == NEST_CHEST_STATE.CHEST_HAS_CHEST)
        {
            // Up to five random picks are tried. A pick counts only if its arena is Floor or Wall,
            // and a Wall pick is rejected when its furniture is a WallHanging. A rejected pick
            // still uses up one try.
            if (setFurns.Count > 0)
            {
                int RandomChestPos = -1;
                int tryTimes = 5;
                while (tryTimes > 0)
                {
                    tryTimes--;
                    RandomChestPos = UnityEngine.Random.Range(0, setFurns.Count);
                    if (setFurns[RandomChestPos].place.type == (int)RoomMap.SetArenaType.Floor ||
                        setFurns[RandomChestPos].place.type == (int)RoomMap.SetArenaType.Wall)
                    {
                        if (setFurns[RandomChestPos].place.type == (int)RoomMap.SetArenaType.Wall)
                        {
                            uint _fid = RoomProxy.UniqID2ID(setFurns[RandomChestPos].uniq_id);
                            FurnitureVO data = DataBase.GetData<FurnitureVO>(_fid.ToString());
                            if (data.type == (int)UI_RoomCtrProxy.FurnType.WallHanging)
                            {
                                RandomChestPos = -1;
                                continue;
                            }
                        }
                        break;
                    }
                    RandomChestPos = -1;
                }

                // If all five tries fail, chest_furn keeps its previous value.
                if (RandomChestPos != -1)
                    RoomProxy.registerData.chest_furn = setFurns[RandomChestPos].uniq_id;
            }
        }

        //按顺序排序外部子物体生成顺序
        (setFurns as List<FurnitureLayout>).Sort((x, y) =>
        {
            // Sorting fixes the order in which layouts are created: RightWall, RightFloor,
            // LeftWall, LeftFloor, RightCarpet, Right, then the rest.
            return SortFurnSetArena((RoomMap.SetArenaType)x.place.type, (RoomMap.SetArenaType)y.place.type);
        });

        StartCoroutine(IE_CreateLoadInitFurns(setFurns));
    }

    /// <summary>
    /// The pairs are checked in priority order, and 1 means b comes first. Example: a = LeftFloor,
    /// b = RightWall; the second check returns 1, so RightWall sorts ahead.
    /// </summary>
    int SortFurnSetArena(RoomMap.SetArenaType a, RoomMap.SetArenaType b)
    {
        if (a == b)
            return 0;
        if (b == RoomMap.SetArenaType.RightWall)
            return 1;
        if (a == RoomMap.SetArenaType.RightWall)
            return -1;

        if (b == RoomMap.SetArenaType.RightFloor)
            return 1;
        if (a == RoomMap.SetArenaType.RightFloor)
            return -1;

        if (b == RoomMap.SetArenaType.LeftWall)
            return 1;
        if (a == RoomMap.SetArenaType.LeftWall)
            return -1;

        if (b == RoomMap.SetArenaType.LeftFloor)
            return 1;
        if (a == RoomMap.SetArenaType.LeftFloor)
            return -1;
        
        if (b == RoomMap.SetArenaType.RightCarpet)
            return 1;
        if (a == RoomMap.SetArenaType.RightCarpet)
            return -1;
        if (b == RoomMap.SetArenaType.Right)
            return 1;
        if (a == RoomMap.SetArenaType.Right)
            return -1;
        return -1;
    }

    /// <summary>
    /// Creation is spread over frames, waiting after every third layout. For 7 layouts it creates
    /// 3, waits, creates 3, waits, creates 1, then calls the callback.
    /// </summary>
    IEnumerator IE_CreateLoadInitFurns(List<FurnitureLayout> setFurns)
    {
        int idx = 0;
        foreach (var layout in setFurns)
        {
            CreateOneFurn(layout);
            idx++;

            if (idx % 3 == 0)
                yield return new WaitForEndOfFrame();
        }
        
        if (furnsLoadedCallback != null)
            furnsLoadedCallback();
    }

    /// <summary>
    /// The layout's uniq_id is turned back into a furniture id to find its config row; if no row
    /// exists, nothing is created.
    /// </summary>
    void CreateOneFurn(FurnitureLayout layout)
    {
        uint fId = RoomProxy.UniqID2ID(layout.uniq_id);

        FurnitureVO data = DataBase.GetData<FurnitureVO>(fId.ToString());

        if (null == data)
            return;

        if (data.type == (int)UI_RoomCtrProxy.FurnType.Decoration)
        {
            // Carpet slots load a prefab and clone it under the matching carpet anchor; other
            // decoration slots load a texture for ChangeDecoration.
            if (layout.place.type == (int)RoomMap.SetArenaType.LeftCarpet || layout.place.type == (int)RoomMap.SetArenaType.RightCarpet)
            {
                global::UGUItools.LoadAssetByAssetBundle<GameObject>(data.bundle, data.prefab, (obj) =>
                {
                    GameObject go = null;
                    if (layout.place.type == (int)RoomMap.SetArenaType.LeftCarpet)
                        go = UIHelper.CloneGo(leftCarpet, obj, 1, true, false, true);
                    else
                        go = UIHelper.CloneGo(rightCarpet, obj, 1, true, false, true);
                    if(go != null) Utils.ShaderTools.ForceShaderSpecifyObj(go);
                });
            }
            else
            {
                global::UGUItools.LoadAssetByAssetBundle<Texture>(data.bundle, data.prefab, (obj) =>
                {
                    ChangeDecoration((RoomMap.SetArenaType)layout.place.type, obj);
                });
            }
        }
        else
        {
            // Non-decoration items become Furn clones under furnituresParent, named by their
            // config id. Their size comes from the config string split on '|'.
            Furn o = UIHelper.CloneT<Furn>(furnituresParent, null, 1, false, false, true);
            o.gameObject.name = data.id;

            o.InitData(new Furn.FurnitureConfig()
            {
                setType = (RoomMap.SetType)data.setType,
                type = fId,
                size = new RoomMap.IVector3(UIHelper.String2Vector3(data.size, '|')),
                vo = data,
            }, layout);
        }
    }

    /// <summary>
    /// Creates a single item on this floor from a plain furniture id; the layout carries only the
    /// floor and arena, with no position.
    /// </summary>
    public void AddOneFurniture(uint id, RoomMap.SetArenaType arenaType)
    {
        CreateOneFurn(new FurnitureLayout()
        {
            uniq_id = RoomProxy.ID2UniqID(id),
            place = new Place(){floor = floor, type = arenaType.GetHashCode()},
        }
        );
    }
    
    public List<Furn> GetFacilitiesFurn()
    {
        List<Furn> ret = new List<Furn>();
        // GetComponentsInChildren without includeInactive skips inactive objects, so only active
        // Furn pieces are returned.
        Furn[] furns = furnituresParent.GetComponentsInChildren<Furn>();

        foreach (Furn furn in furns)
        {
            if (furn.m_Config.vo.type == (int)UI_RoomCtrProxy.FurnType.Facilities)
                ret.Add(furn);
        }
        return ret;
    }

    /// <summary>
    /// Editor context-menu action that logs the current layout of placed furniture.
    /// </summary>
    [ContextMenu("导出家具配置")]
    void OutputFurnitures()
    {
        Furn[] furns = furnituresParent.GetComponentsInChildren<Furn>();

        List<FurnitureLayout> outList = new List<FurnitureLayout>();

        foreach (Furn furn in furns)
        {
            if (furn.m_InitData.isSeted) //设置的
            {
                // The save position is refreshed first so the logged coordinates match the scene.
                furn.RefreshSaveDataPos();
                outList.Add(new FurnitureLayout()
                {
                    uniq_id = (ulong)furn.m_Config.type,
                    place = furn.m_Layout.place,
                });
            }
        }

        Dictionary<ulong, int> statistics = new Dictionary<ulong, int>();

        string outStr = string.Empty;
        foreach (FurnitureLayout fLayout in outList)
        {
            if (!string.IsNullOrEmpty(outStr))
                outStr += ";";

            // Entries look like "id,type,x|y|z" and are joined with ';'.
            outStr += string.Format("{0},{1},{2}|{3}|{4}", fLayout.uniq_id, fLayout.place.type, fLayout.place.pos.x, fLayout.place.pos.y, fLayout.place.pos.z);

            if (!statistics.ContainsKey(fLayout.uniq_id))
                statistics[fLayout.uniq_id] = 1;
            else
                statistics[fLayout.uniq_id]++;
        }
        Debug.LogWarning(outStr);

        // Second log lists counts per id, one "idxcount" line each; two entries with id 5 give
        // "5x2".
        outStr = "家具清单：";
        foreach (var pair in statistics)
        {
            outStr += string.Format("\n{0}x{1}", pair.Key, pair.Value);
        }

        Debug.LogWarning(outStr);
    }

    /// <summary>
    /// Serializable containers for furniture save entries.
    /// </summary>
    [Serializable]
    public class FurnSaveDataSet
    {
        public List<FurnSaveData> saveDatas = new List<FurnSaveData>();
    }

    [Serializable]
    public class FurnSaveData
    {
        public uint id;
        public RoomMap.SetArenaType arena;
        /// <summary>
        /// Starts at the origin so a new entry never has a null position.
        /// </summary>
        public RoomMap.IVector3 pos = new RoomMap.IVector3(0,0,0);
        public bool isDefault;
    }
}
}
