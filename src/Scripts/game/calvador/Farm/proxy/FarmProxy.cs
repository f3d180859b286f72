/*
 * Keeps the client-side state of the farm plots and a click restriction for them. When the
 * query-response event arrives, farmLandList is cleared and rebuilt with one OneFarm per FarmVO
 * configuration row, each paired with the server FarmLand whose id text matches, or with null.
 * Farm_FarmLandDataOK is then dispatched. A second event sets onlyClickFarmGridId, which
 * FarmGridCanClick and FarmCameraUsefull read. Both handlers are registered in OnCreate and
 * removed in OnDispose, and ShowSelect and HideSelect record the selected collider in a static
 * field and dispatch a show or hide event.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using proto;

namespace melbeVo
{
    public class FarmProxy : ProxyBasic
    {
        /// <summary>
        /// Values are produced by casting FarmVO.type directly, so each number here must equal the
        /// type number used in the configuration table.
        /// </summary>
        public enum FarmLandType
        {
            None = 0,
            Plant = 1,
            Tree = 2,
            MineIron = 3,
            MineCrystal = 4,
            MineCopper = 5,
            MineGold = 6,
            Well = 7,
            Animal = 8,
        }

        /// <summary>
        /// Pairs one configuration row with its server land; land is null for a plot the server did
        /// not return.
        /// </summary>
        public class OneFarm
        {
            public FarmLand land;       //服务端具体数据
            public FarmVO farmVO;       //配置表数据
            public bool isOpen;         //是否已开启
            public FarmLandType type;   //地块类型
            public uint id;             //地块Id

            public OneFarm(FarmVO _farmVO, FarmLand _land)
            {
                farmVO = _farmVO;
                // id is element 0 of the array UIHelper.StringToTArray builds from farmVO.id split
                // on ','.
                id = UIHelper.StringToTArray<uint>(farmVO.id, ',')[0];
                type = (FarmLandType)farmVO.type;
                SetLand(_land);
            }

            public void SetLand(FarmLand _land)
            {
                land = _land;
                if (land == null)
                {
                    isOpen = false;
                }
                else
                {
                    isOpen = true;
                }
            }

            /// <summary>
            /// Any one of the three conditions makes the plot empty: no server land, an item_id of
            /// 0 or a time of 0.
            /// </summary>
            public bool IsEmpty()
            {
                if (land == null || land.item_id == 0 || land.time == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Stays null until the asynchronous load started in DoInit calls back, so GrayMat can
        /// return null right after creation.
        /// </summary>
        private Material _grayMat;
        public Material GrayMat
        {
            get { return _grayMat; }
        }

        /// <summary>
        /// An empty string means no restriction; any other value limits clicks to that single grid
        /// id.
        /// </summary>
        private string onlyClickFarmGridId = string.Empty;
        /// <summary>
        /// Rebuilt from scratch on every query response, in the enumeration order of the FarmVO
        /// dictionary.
        /// </summary>
        public List<OneFarm> farmLandList = new List<OneFarm>();

        public FarmProxy(string NAME) : base(NAME)
        {

        }

        public override void OnCreate()
        {
            DoInit();
            facade.AddEvent(Event_Enum.Farm_QueryRsp.ToString(), EventQueryRsp);
            facade.AddEvent(Event_Enum.Farm_SetOnlyClickFarmGridID.ToString(), EventSetOnlyClickFarmGridID);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Farm_QueryRsp.ToString(), EventQueryRsp);
            facade.RemoveEvent(Event_Enum.Farm_SetOnlyClickFarmGridID.ToString(), EventSetOnlyClickFarmGridID);
        }

        public bool FarmCameraUsefull()
        {
            if (string.IsNullOrEmpty(onlyClickFarmGridId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The match is an exact ordinal string comparison, so with a restriction of "7" the id "7"
        /// passes and "07" does not.
        /// </summary>
        public bool FarmGridCanClick(string id)
        {
            if (string.IsNullOrEmpty(onlyClickFarmGridId))
            {
                return true;
            }
            if (onlyClickFarmGridId.Equals(id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strings not listed, null included, match no case and return the cow_touch default.
        /// </summary>
        public static Enum_SoundEffect_UI Str2SoundUI(string str)
        {
            Enum_SoundEffect_UI ui = Enum_SoundEffect_UI.cow_touch;
            switch (str)
            {
                case "crop_touch": ui = Enum_SoundEffect_UI.crop_touch; break;
                case "crop_harvest01": ui = Enum_SoundEffect_UI.crop_harvest01; break;
                case "crop_harvest02": ui = Enum_SoundEffect_UI.crop_harvest02; break;

                case "silkworm_touch01": ui = Enum_SoundEffect_UI.silkworm_touch01; break;
                case "silkworm_harvest01": ui = Enum_SoundEffect_UI.silkworm_harvest01; break;

                case "sheep_touch01": ui = Enum_SoundEffect_UI.sheep_touch01; break;
                case "sheep_harvest01": ui = Enum_SoundEffect_UI.sheep_harvest01; break;

                case "chicken_touch": ui = Enum_SoundEffect_UI.chicken_touch; break;
                case "chicken_harvest": ui = Enum_SoundEffect_UI.chicken_harvest; break;

                case "cow_touch": ui = Enum_SoundEffect_UI.cow_touch; break;
                case "cow_harvest": ui = Enum_SoundEffect_UI.cow_harvest; break;

                case "pig_touch01": ui = Enum_SoundEffect_UI.pig_touch01; break;
                case "pig_harvest01": ui = Enum_SoundEffect_UI.pig_harvest01; break;

                case "wood_touch": ui = Enum_SoundEffect_UI.wood_touch; break;
                case "wood_harvest": ui = Enum_SoundEffect_UI.wood_harvest; break;

                case "tree_touch01": ui = Enum_SoundEffect_UI.tree_touch01; break;
                case "tree_harvest01": ui = Enum_SoundEffect_UI.tree_harvest01; break;

                case "honeybee_touch": ui = Enum_SoundEffect_UI.honeybee_touch; break;
                case "honeybee_harvest": ui = Enum_SoundEffect_UI.honeybee_harvest; break;

                case "water_start": ui = Enum_SoundEffect_UI.water_start; break;
                case "water_gathering": ui = Enum_SoundEffect_UI.water_gathering; break;

                case "minecart_touch01": ui = Enum_SoundEffect_UI.minecart_touch01; break;
                case "minecart_gathering01": ui = Enum_SoundEffect_UI.minecart_gathering01; break;
            }
            return ui;
        }

        private void DoInit()
        {
            UGUItools.LoadAssetByAssetBundle<Material>(Enum_Bundle.ui_bundle.ToString(), "Gray", (Material obj) =>
            {
                _grayMat = obj;
                // Replaces the loaded material's shader with the one Shader.Find returns for the
                // same shader name.
                _grayMat.shader = Shader.Find(_grayMat.shader.name);
            });
        }

        private bool EventSetOnlyClickFarmGridID(params object[] args)
        {
            // Calls with a missing or wrongly sized argument array are ignored; the handler
            // returns true on every path.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            onlyClickFarmGridId = (string)args[0];
            // The value "-1" is not kept: CheckUIGameGuider is called and the restriction is
            // cleared.
            if (onlyClickFarmGridId.Equals("-1"))
            {
                UI_GameGuider.CheckUIGameGuider("10042");
                onlyClickFarmGridId = string.Empty;
            }
            return true;
        }

        private bool EventQueryRsp(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // The single argument must be a List<FarmLand>; any other type makes the cast throw.
            List<FarmLand> lands = (List<FarmLand>)args[0];
            farmLandList.Clear();
            Dictionary<string, FarmVO> dic = DataBase.GetDataDictionary<FarmVO>();
            foreach (var item in dic)
            {
                // Find returns null when no server land's id, turned to text, equals the row's id
                // string, which leaves that OneFarm closed; for example, land id 12 matches only
                // the string "12".
                farmLandList.Add(new OneFarm(item.Value, lands.Find(x =>
                {
                    return x.id.ToString().Equals(item.Value.id);
                })));
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_FarmLandDataOK.ToString(), null));
            return true;
        }

        /// <summary>
        /// Static, so one selection is shared by every FarmProxy instance; ShowSelect sets it and
        /// HideSelect clears it.
        /// </summary>
        public static Collider selectCol;
        public void ShowSelect(Vector3 pos, Collider col, FarmLandType type)
        {
            selectCol = col;
            // The payload is {true, pos, type} here but only {false} in HideSelect, so listeners
            // must read the first element before the others.
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_ShowOrHideSelect.ToString(), new object[] { true, pos, type }));
        }

        public void HideSelect()
        {
            selectCol = null;
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_ShowOrHideSelect.ToString(), new object[] { false }));
        }

        /// <summary>
        /// True for the four mine types only; Well, Plant, Tree, Animal and None give false.
        /// </summary>
        public static bool IsMine(FarmLandType type)
        {
            if (type == FarmLandType.MineCopper ||
                type == FarmLandType.MineCrystal ||
                type == FarmLandType.MineGold ||
                type == FarmLandType.MineIron)
            {
                return true;
            }
            return false;
        }
    }
}
