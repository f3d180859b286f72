/*
 * Wraps the farm tips view and destroys its GameObject on dispose. ShowFarmTips opens the view by
 * registering and then running UI_FarmTipsCommand with the init data.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园提示 (开垦地块) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FarmTipsMediator : MediatorBasic
    {
        private UI_FarmTips _view;

        public UI_FarmTipsMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_FarmTips;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开庄园提示
        /// </summary>
        public static void ShowFarmTips(UI_FarmTips.FarmTipsInitData data)
        {
            // The command is registered under its NAME first, so the ExecuteCmd call that follows
            // can find it by that name.
            Facade.instance.RegisterCmd(typeof(UI_FarmTipsCommand), UI_FarmTipsCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FarmTipsCommand.NAME, data));
        }
    }
}
