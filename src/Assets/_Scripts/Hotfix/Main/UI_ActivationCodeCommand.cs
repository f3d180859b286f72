/*
 * Creates the activation-code popup on first execute by loading its prefab from the UI bundle
 * under the upper root canvas, then attaching the view and mediator. Nothing is created if that
 * canvas is null. Later executes reuse the view, deactivating it before InitData so the show
 * animation runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
	public class UI_ActivationCodeCommand : CommandBasic
	{
		private UI_ActivationCode _view;

		public UI_ActivationCodeCommand() {}

		public static new string NAME {
			get { return CMD_Enum.UI_ActivationCode.ToString(); }
		}

		public override void OnCreate()
		{
			proxy = new UI_ActivationCodeProxy(NAME);
		}
		
		protected override void OnExecute(IEvent evt)
		{		
			if(_view == null) {
				GameObject canvas = UGUItools.RootCanvasGo_UP;
				if(canvas != null) {
					UGUItools.LoadAssetByAssetBundle<GameObject>(
						Enum_Bundle.ui_bundle.ToString(),"UI_ActivationCode",
						obj =>
					    {
							GameObject go = UGUItools.CreateCompByPrefab(obj,canvas);	
							_view = UGUItools.addCompTo<UI_ActivationCode>(go);
							go.gameObject.SetActive(false);
							mediator = new UI_ActivationCodeMediator(_view,NAME);
							_view.InitData(null);
						});
				}
			}else{
				_view.gameObject.SetActive(false);
				_view.InitData(null);
			}
		}
		
		protected override void OnDispose()
		{
		}
	}
}
