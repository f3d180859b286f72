/*
 * Mediator for the info pop-up. It keeps the view cast to UI_PopTip and destroys its object on
 * dispose, while ShowTip registers the pop-up command and runs it with the title-and-content data
 * as the event value.
 */
namespace melbeVo
{
    /// <summary>
    /// 说明弹框的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_PopTipMediator : MediatorBasic
    {
        private UI_PopTip _view;

        public UI_PopTipMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_PopTip;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 弹出说明 (标题, 内容)
        /// </summary>
        public static void ShowTip(UI_PopTipProxy.PopTipData data)
        {
            Facade.instance.RegisterCmd(typeof(UI_PopTipCommand), UI_PopTipCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_PopTipCommand.NAME, data));
        }
    }
}
