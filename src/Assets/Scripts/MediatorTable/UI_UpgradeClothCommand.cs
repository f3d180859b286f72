/*
 * Creates the upgrade proxy when the command is made and opens the clothing upgrade screen on each
 * execute. On the first execute the "UI_UpgradeCloth" prefab is loaded from the UI bundle under
 * the root canvas. The view component is attached, the object is made inactive, and a mediator is
 * created. DoWork is then called; later executes call DoWork on the existing view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;
using melbeVo;
using Object = UnityEngine.Object;

namespace melbeVo
{
    public class UI_UpgradeClothCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_UpgradeCloth.ToString(); } }

        private UI_UpgradeCloth _view;

        public override void OnCreate()
        {
            proxy = new UI_UpgradeClothProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                //获取cavavs
                var canvas = UGUItools.RootCanvasGo_DOWN;
                // With no root canvas nothing is loaded and _view stays null, so the next execute
                // tries again.
                if (canvas != null)
                {
                    //加载
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_UpgradeCloth",
                        (obj) =>
                        {
                            //加载控件
                            var go = UGUItools.CreateCompByPrefab(obj, canvas);

                            //给go添加表现逻辑组件
                            _view = UGUItools.addCompTo<UI_UpgradeCloth>(go, null, true);

                            // The object stays inactive until the view's TryWork activates it.
                            go.gameObject.SetActive(false);

                            mediator = new UI_UpgradeClothMediator(_view, NAME);

                            //启动

                            _view.DoWork();
                        });
                }
            }
            else
            {
                _view.DoWork();
            }
        }

        protected override void OnDispose()
        {

        }
    }

}
