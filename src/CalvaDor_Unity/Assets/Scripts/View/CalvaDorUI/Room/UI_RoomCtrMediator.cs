/*
 * Keeps the given view cast to the room control view so it can be destroyed on dispose.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 房间装修 (家具列表, 摆放, 收起) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_RoomCtrMediator : MediatorBasic
    {
        private UI_RoomCtr _view;

        public UI_RoomCtrMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_RoomCtr;
        }

        protected override void OnDispose()
        {
            // _view is null when the given view is not a UI_RoomCtr, and then nothing is
            // destroyed.
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }
}
