/*
 * Builds the hit panel on the first execution. The prefab is loaded asynchronously from the UI
 * bundle, placed inactive under the main canvas, given a mediator and initialised. Later
 * executions only call InitData again. Nothing is created when the canvas is missing.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_FriendHitCommand : CommandBasic
	{
        UI_FriendHit _view;

        public static new string NAME { get { return CMD_Enum.UI_FriendHit.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_FriendHitProxy(NAME);
        }

        #region 执行事件
        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                Canvas canvas = GameConfig.CANVAS;
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FriendHit", (obj) =>
                    {
                        GameObject mObj = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false);
                        _view = UGUItools.addCompTo<UI_FriendHit>(mObj);
                        // Kept inactive here; InitData and the view's own show logic decide when
                        // it appears.
                        mObj.gameObject.SetActive(false);

                        mediator = new UI_FriendHitMediator(_view, NAME);
                        _view.InitData(null);


                    });
                }
            }
            else
            {
                _view.InitData(null);
            }
        }
        #endregion

        protected override void OnDispose()
        {
        }
	}
}
