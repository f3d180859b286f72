/*
 * Ties the touch-effect view to its command: the view is destroyed when the mediator is disposed,
 * and the static entry point registers and runs the command.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 触屏特效层的中介: 命令移除时销毁特效层
    /// </summary>
    public class UI_MouseEffectMediator : MediatorBasic
    {
        private UI_MouseEffect _view;

        public UI_MouseEffectMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_MouseEffect;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开触屏特效层 (已打开时重新显示)
        /// </summary>
        public static void RegisterMouseEffect()
        {
            // Registering first lets the execute call that follows find the command by name.
            Facade.instance.RegisterCmd(typeof(UI_MouseEffectCommand), UI_MouseEffectCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_MouseEffectCommand.NAME));
        }
    }
}
