/*
 * Holds the arena view cast from the constructor argument and destroys its game object on dispose;
 * a view of another type is left alone.
 */
namespace melbeVo
{
    /// <summary>
    /// 竞技场入口界面 (斗舞, 过关斩将); 按钮由界面自己处理
    /// </summary>
    public class UI_ArenaMediator : MediatorBasic
    {
        private UI_Arena _view;

        public UI_ArenaMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Arena;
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
