/*
 * Holds static state about the last control shown on a farm land, so callers can tell whether a
 * new tap repeats the previous one, and looks up farm configuration by land type. OnCreate resets
 * that state, and MarkOneCtr updates it.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    /// <summary>
    /// UI 操作条显示。之所以写成Proxy而不是Command，是为了使用一次性的Ctr，主要是用来做Tip。
    /// 关卡点击才触发，其他点击都会关闭Ctr。只有一个实例。
    /// </summary>
    public class UI_FarmCtrProxy : ProxyBasic
    {
        public enum FarmCtrType
        {
            None,
            Plant,//种植
            Tip,//作物提示
            Get,//获取收获
            Open,//开垦
			SpeedUp,//加速
        }

        /// <summary>
        /// Static fields, read directly by UI_FarmCtr and kept independent of any single bar
        /// instance.
        /// </summary>
        public static FarmCtrType lastCtrType = FarmCtrType.None;
        public static FarmProxy.FarmLandType lastCtrLandType = FarmProxy.FarmLandType.None;
        /// <summary>
        /// Incremented by each MarkOneCtr call and reset to 0 by Init.
        /// </summary>
        public static int lastCtrId = 0;

        public UI_FarmCtrProxy(string NAME) : base(NAME)
        {
        }

        /// <summary>
        /// Set to the FarmItemVO id of a seed icon when it is pressed.
        /// </summary>
        public static string lastPlantId = string.Empty;

        public override void OnCreate()
        {
            Init();
        }

        public override void OnDispose()
        {
        }

        /// <summary>
        /// Unlike UI_FarmCtr.EqualLastType, this method counts any two mine types as equal.
        /// </summary>
        public static bool GetGridTypeEqual(FarmProxy.FarmLandType type)
        {
            if(type == lastCtrLandType)
            {
                return true;
            }

            //矿洞3个都算一样
            if(FarmProxy.IsMine(type) && FarmProxy.IsMine(lastCtrLandType))
            {
                return true;
            }

            return false;
        }

        private void Init()
        {
            lastCtrType = FarmCtrType.None;
            lastCtrLandType = FarmProxy.FarmLandType.None;
            lastCtrId = 0;

            lastPlantId = string.Empty;
        }

        public static void MarkOneCtr(FarmProxy.FarmLandType landType, FarmCtrType ctrType)
        {
            lastCtrId++;
            lastCtrLandType = landType;
            lastCtrType = ctrType;
        }

        public static List<FarmItemVO> GetFarmItemsByType(FarmProxy.FarmLandType type)
        {
            var list = new List<FarmItemVO>();
            var dict = DataBase.GetDataDictionary<FarmItemVO>();
            foreach (var item in dict)
            {
                // Matches config rows whose type equals type.GetHashCode(), which for an int-based
                // enum is its numeric value; an unmatched type yields an empty list.
                if (item.Value.type == type.GetHashCode())
                {
                    list.Add(item.Value);
                }
            }

            return list;
        }

        public static FarmVO GetFarmVOByType(FarmProxy.FarmLandType type)
        {
            var dict = DataBase.GetDataDictionary<FarmVO>();
            foreach (var item in dict)
            {
                // Returns the first match in dictionary order, or null if none.
                if (item.Value.type == type.GetHashCode())
                {
                    return item.Value;
                }
            }

            return null;
        }
    }
}
