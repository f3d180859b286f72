/*
 * Mediator for the chat window with one friend. It keeps the view cast to UI_PrivateChatDetail and
 * destroys its object on dispose, while OpenPrivateChatDetail registers the detail command and
 * runs it with the init data (entry type and friend) as the event value.
 */
namespace melbeVo
{
    /// <summary>
    /// 和一个好友私聊的界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_PrivateChatDetailMediator : MediatorBasic
    {
        private UI_PrivateChatDetail _view;

        public UI_PrivateChatDetailMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_PrivateChatDetail;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开和一个好友的私聊
        /// </summary>
        public static void OpenPrivateChatDetail(UI_PrivateChatDetailProxy.PrivateChatDetailInitData data)
        {
            Facade.instance.RegisterCmd(typeof(UI_PrivateChatDetailCommand), UI_PrivateChatDetailCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_PrivateChatDetailCommand.NAME, data));
        }
    }
}
