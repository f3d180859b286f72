/*
 * Holds the find-friend view and destroys its GameObject on dispose. Nothing is destroyed when the
 * view passed in is not a UI_FindFriend.
 */
namespace melbeVo
{
    /// <summary>
    /// 查找好友界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FindFriendMediator : MediatorBasic
    {
        private UI_FindFriend _view;

        public UI_FindFriendMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_FindFriend;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }
    }
}
