/*
 * Opens the VIP screen. The first execution loads the UI_Vip prefab hidden under
 * GameConfig.CANVAS, attaches its mediator and calls InitData; later executions reuse that view
 * and call InitData again.
 */
namespace melbeVo
{
    using UnityEngine;

    public class UI_VipCommand : CommandBasic
    {
        private UI_Vip _view;

        public static string NAME
        {
            get { return CMD_Enum.UI_Vip.ToString(); }
        }

        public override void OnCreate()
        {
            this.proxy = new UI_VipProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (null == _view)
            {
                Canvas _canvas = GameConfig.CANVAS;
                // With no canvas nothing is loaded and _view stays null, so the next execution
                // tries again.
                if (null != _canvas)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Vip", (obj) =>
                    {
                        GameObject _go = UGUItools.CreateCompByPrefab(obj, _canvas.gameObject);
                        this._view = UGUItools.addCompTo<UI_Vip>(_go);
                        _go.gameObject.SetActive(false);
                        this.mediator = new UI_VipMediator(this._view, NAME);
                        this._view.InitData(null);
                    });
                }
            }
            else
            {
                this._view.InitData(null);
            }
        }
        protected override void OnDispose()
        {
        }
    }
}
