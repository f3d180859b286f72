/*
 * Mediator for the settings view; disposal destroys the view's object. DoRegister both registers
 * the settings command and at once executes it with an event carrying no data, which is how the
 * settings view is opened.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 设置界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_SettingMediator : MediatorBasic
    {
        private UI_Setting _view;

        public UI_SettingMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Setting;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开设置界面
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_SettingCommand), UI_SettingCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_SettingCommand.NAME));
        }
    }
}
