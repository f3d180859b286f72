using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 场景-点击-特效管理器
    /// </summary>
    public class SceneClickAndEffectProxy : ProxyBasic 
    {
        /// <summary>
        /// 条件类型
        /// </summary>
        public enum CheckCondition
        {
            //点击-点击永久家具 idx对应数据库edit_right的idx字段
            NotSick,//非病状态
            /// <summary>
            /// Members take values from 0 in declaration order, so inserting one shifts every later
            /// idx.
            /// </summary>
            NotInCollectAct,//非采集活动中
            NotHaveGuider,//没有指引-比如店铺的指引
            InSpecialUIGuider,//在某个特殊引导步骤上
            IsCurFriendPetMy,//当前好友宠物-我的
            IsCurFriendPetHe,//当前好友宠物-他的
            NotInSceneTrigger,//非场景Trigger中
            NotLowRaise,//非低饲养度状态-饥饿状态
        }


        /// <summary>
        /// 点击地板效果类型
        /// </summary>
        public enum ClickFloorEffectType
        {
            XuanZhong,//选中
            NotXuanZhong,//非选中
        }

        /// <summary>
        /// 场景类型
        /// </summary>
        public enum SceneType
        {
            /// <summary>
            /// SceneType is passed as an int in command arguments, so member order fixes the
            /// values: Home is 0, Friend is 1.
            /// </summary>
            Home,//家中
            Friend//好友家
        }
        
        public SceneClickAndEffectProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
        }

        public override void OnDispose()
        {
        }
    }
}
