/*
 * Keeps the walk-pet proxy's ReadyShowRewards flag in step with walk events: a walk-event begin
 * notice clears it, while a walk start or a walk-event end notice sets it. The three listeners are
 * added in OnCreate and removed in OnDispose, which also destroys the view.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 遛宠界面中介: 事件进行中得到的奖励先攒着, 事件结束(或开始遛宠)后一起显示; 命令移除时销毁界面
    /// </summary>
    public class UI_WalkPetMediator : MediatorBasic
    {
        public UI_WalkPetMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.WalkPet_Start.ToString(), EventReadyShowRewards);
            facade.AddEvent(Event_Enum.WalkPet_WalkEventBeginNotice.ToString(), EventBeginNotice);
            facade.AddEvent(Event_Enum.WalkPet_WalkEventEndNotice.ToString(), EventReadyShowRewards);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.WalkPet_Start.ToString(), EventReadyShowRewards);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkEventBeginNotice.ToString(), EventBeginNotice);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkEventEndNotice.ToString(), EventReadyShowRewards);
            if (view != null)
            {
                Object.Destroy(view.gameObject);
            }
        }

        private bool EventBeginNotice(params object[] args)
        {
            TUIWalkPetProxy.ReadyShowRewards = false;
            return true;
        }

        private bool EventReadyShowRewards(params object[] args)
        {
            TUIWalkPetProxy.ReadyShowRewards = true;
            return true;
        }

        /// <summary>
        /// Looked up from the facade on each access, so the walk-pet command's proxy must be
        /// registered whenever one of these events arrives.
        /// </summary>
        private UI_WalkPetProxy TUIWalkPetProxy
        {
            get { return (UI_WalkPetProxy)facade.GetProxy(UI_WalkPetCommand.NAME); }
        }
    }
}
