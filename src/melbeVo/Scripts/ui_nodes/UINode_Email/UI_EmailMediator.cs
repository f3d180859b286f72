/*
 * Window mediator for the mail view. The constructor marks it as a window, and disposal destroys
 * the view's object. ShowEmail registers the mail command and executes it with a MailEnterData
 * holding the tab to open and whose home it is.
 */
namespace melbeVo
{
    /// <summary>
    /// 邮箱 (邮件, 留言板) 的中介: 窗口类界面, 命令移除时销毁界面
    /// </summary>
    public class UI_EmailMediator : MediatorBasic
    {
        private UI_Email _view;

        public UI_EmailMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Email;
            // Set in the constructor, before any other code gets the mediator.
            isWindow = true;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开邮箱: type 打开的标签, home 自己家还是好友家 (留言板是谁的)
        /// </summary>
        public static void ShowEmail(UI_EmailProxy.MailType type, UI_EmailProxy.HomeType home)
        {
            Facade.instance.RegisterCmd(typeof(UI_EmailCommand), UI_EmailCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_EmailCommand.NAME, new UI_EmailProxy.MailEnterData { emailType = type, homeType = home }));
        }
    }
}
