/*
 * Destroys the scene-click view's GameObject when the mediator is disposed. If the view given to
 * the constructor is not a SceneClickAndEffectScene, nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 场景点击与特效的中介: 命令移除时销毁场景点击对象
    /// </summary>
    public class SceneClickAndEffectMediator : MediatorBasic
    {
        private SceneClickAndEffectScene _view;

        public SceneClickAndEffectMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // The as cast gives null for any other view type, and OnDispose's null check relies on
            // that.
            _view = view as SceneClickAndEffectScene;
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
