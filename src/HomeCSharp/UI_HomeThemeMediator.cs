/*
 * Holds the home theme view and destroys its GameObject on dispose. Nothing is destroyed when the
 * view passed in is not a UI_HomeTheme.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 家园主题列表的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_HomeThemeMediator : MediatorBasic
    {
        private UI_HomeTheme _view;

        public UI_HomeThemeMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_HomeTheme;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }
}
