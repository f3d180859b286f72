/*
 * Command that shows the touch-effect layer. The first run loads the UI_MouseEffect prefab,
 * instantiates it under the upper root canvas, and attaches the view and its mediator. Later runs
 * only reactivate that view.
 */
using UnityEngine;
using melbeVo;
using AssetBundles;

namespace melbeVo
{
    public class UI_MouseEffectCommand : CommandBasic
    {
        UI_MouseEffect _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_MouseEffect.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_MouseEffectProxy(UI_MouseEffectCommand.NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                GameObject canvas = UGUItools.RootCanvasGo_UP;

                // Without the upper root canvas, nothing is loaded and _view stays null, so the
                // next run tries again.
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_MouseEffect", obj =>
                    {
                        GameObject curGo = UGUItools.CreateCompByPrefab(obj, canvas);
                        _view = UGUItools.addCompTo<UI_MouseEffect>(curGo);
                        curGo.gameObject.SetActive(true);
                        mediator = new UI_MouseEffectMediator(_view, UI_MouseEffectCommand.NAME);
                    });
                }
            }
            else
            {
                _view.gameObject.SetActive(true);
            }
        }

        protected override void OnDispose()
        {

        }
    }
}
