/*
 * Mediator for the story view, plus a static entry that opens it.
 */
namespace melbeVo
{
    /// <summary>
    /// 剧情界面 (选宠物, 起名)
    /// </summary>
    public class UI_Story2Mediator : MediatorBasic
    {
        private UI_Story2 _view;

        public UI_Story2Mediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_Story2;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开剧情界面
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_Story2Command), UI_Story2Command.NAME);
            // Registered just before execution so the command exists under NAME; no payload is
            // sent.
            Facade.instance.ExecuteCmd(new GameEvent(UI_Story2Command.NAME));
        }
    }
}
