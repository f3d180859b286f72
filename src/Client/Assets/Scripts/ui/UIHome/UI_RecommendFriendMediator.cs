/*
 * Keeps the given view cast to the recommend-friend view and destroys its game object on dispose.
 */
namespace melbeVo
{
    /// <summary>
    /// 推荐好友界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_RecommendFriendMediator : MediatorBasic
    {
        private UI_RecommendFriend _view;

        public UI_RecommendFriendMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_RecommendFriend;
        }

        protected override void OnDispose()
        {
            // When the cast fails, _view is null and disposal destroys nothing.
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }
    }
}
