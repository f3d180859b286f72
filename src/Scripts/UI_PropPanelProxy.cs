using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// UI_PropPanelProxy.cs
    /// 道具详情界面
    /// </summary>
    public class PropItemDataUI : IData
    {
        /// <summary>
        /// 入口类型
        /// </summary>
        public Enum_ShowFromType showFromType;
        /// <summary>
        /// 道具类型
        /// </summary>
        public Enum_propType propType;
        /// <summary>
        /// 合成类型
        /// </summary>
        public UI_CombineProxy.CombineType combineType;
        /// <summary>
        /// 资源数据
        /// </summary>
        public ResVO resVO;
        /// <summary>
        /// 商店数据
        /// </summary>
        public ShopVO shopVO;
        /// <summary>
        /// 是否拥有图片集
        /// </summary>
        public bool haveAtlas;
        /// <summary>
        /// 是否取到了商店数据
        /// </summary>
        public bool toLimit;
    }
}
