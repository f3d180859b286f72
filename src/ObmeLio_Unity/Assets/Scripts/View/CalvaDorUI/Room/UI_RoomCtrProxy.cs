/*
 * Holds the helpers shared by the room-editing panel: the furniture query request, filtering
 * FurnitureVO rows by type, display names for types, an in-place exchange sort driven by a swap
 * predicate, and the tab configuration class. UI_RoomCtr calls GetFurnsByType and SortData from
 * SwitchTab and builds one TabConf per tab button. The FurnType values are the ints compared with
 * FurnitureVO.type and passed around as tab flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_RoomCtrProxy : ProxyBasic
    {
        #region public data

        public string curSelectItemID = "";
        #endregion

        public UI_RoomCtrProxy(string NAME) : base(NAME)
        {

        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }

        public void QueryData()
        {
            C2S_FURNITURE_QUERY_REQ req = new C2S_FURNITURE_QUERY_REQ();
            req.execute();
        }

        /// <summary>
        /// Scans every FurnitureVO in the DataBase and keeps those whose type equals the enum's int
        /// value. The list keeps the dictionary's enumeration order, and UI_RoomCtr sorts it
        /// afterwards.
        /// </summary>
        public static List<FurnitureVO> GetFurnsByType(FurnType type)
        {
            List<FurnitureVO> furns = new List<FurnitureVO>();
            Dictionary<string, FurnitureVO> d = DataBase.GetDataDictionary<FurnitureVO>();
            foreach (var kv in d)
            {
                if (kv.Value.type == (int)type) furns.Add(kv.Value);
            }
            return furns;
        }


        public static string FurnType2Name(FurnType type)
        {
            switch (type)
            {
                case FurnType.SmallFurn: return "小家具";
                case FurnType.BigFurn: return "大家具";
                case FurnType.WallHanging: return "壁挂";
                case FurnType.Facilities: return "设施";
                case FurnType.Decoration: return "装潢";
                default: return "";
            }
        }

        /// <summary>
        /// 0表示不交换，1表示进行交换
        /// </summary>
        public delegate bool SwapData<T>(T a, T b);
        /// <summary>
        /// Compares each position i with every later position j and swaps whenever fun returns
        /// true, so n items take n(n-1)/2 calls. With SwapData and amts [1, 3, 2]: at i=0, 1 swaps
        /// with 3 giving [3, 1, 2], and 3 against 2 stays; at i=1, 1 and 2 swap giving [3, 2, 1]. A
        /// null list or fewer than two items is left unchanged.
        /// </summary>
        public static void SortData<T>(List<T> datas, SwapData<T> fun)
        {
            if (datas == null || datas.Count < 2) return;
            int len = datas.Count;
            T temp = default(T);
            for (int i = 0; i < len - 1; i++)
            {
                for (int j = i + 1; j < len; j++)
                {
                    if (fun(datas[i], datas[j]))
                    {
                        temp = datas[i];
                        datas[i] = datas[j];
                        datas[j] = temp;
                    }
                }
            }
        }


        #region 实体

        /// <summary>
        /// TabConf界面下TabConf的配置文件
        /// </summary>
        public class TabConf
        {
            public Conf _data;
            /// <summary>
            /// 选中框框
            /// </summary>
            Transform _selected;
            Toggle _toggle;

            /// <summary>
            /// The selected toggle is made non-interactable, so the active tab cannot be clicked
            /// off. The listener calls onTabClick before it updates the frame and interactability,
            /// and it plays the click sound only on selection.
            /// </summary>
            public TabConf(Conf conf)
            {
                _data = conf;
                _toggle = _data.root.GetComponent<Toggle>();
                _toggle.isOn = _data.defaultSelected;
                _toggle.interactable = !_data.defaultSelected;
                _selected = _data.root.FindChild("select");
                _selected.gameObject.SetActive(_data.defaultSelected);
                _toggle.onValueChanged.AddListener(state =>
                {
                    if (_data.onTabClick != null) _data.onTabClick(_data.flag, state);
                    _selected.gameObject.SetActive(state);
                    _toggle.interactable = !state;
                    if (state)
                    {
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                    }
                });
            }
            public class Conf
            {
                public Transform root; // toogle组件、 toogle的子级select框框、 toggle的子级背景图（ normal不可点击， hover highlight可点击）
                public int flag; // 对应的家具类型
                public bool defaultSelected; // 初始状态是否选中
                public OnTabClick onTabClick; // 点击函数
            }
            public delegate void OnTabClick(int flag, bool state);
        }

        // 家具类型
        public enum FurnType
        {
            /// <summary>
            /// Values run from None 0 to Decoration 5, matching FurnitureVO.type and the flags from
            /// UI_RoomCtr.GetFlag.
            /// </summary>
            None,
            SmallFurn, // 小家具
            BigFurn, // 大家具
            WallHanging, // 壁挂
            Facilities, // 设施
            Decoration, // 装潢
        }

        // 设施类型
        public enum FacilityType
        {
            None,
            HandMadeTable, // 手工台
            WorkBench, // 操作台
            SewingMachine, // 缝纫机
            DrinkMachine, // 饮料机
            CookingBench, // 烹饪机
        }

        #endregion


    }
}
