/*
 * Shows the raise panel when run with a one-element array holding DoRaiseInitData. On the first
 * run it loads the UI_DoRaise prefab asynchronously, places it hidden on the game canvas, and
 * attaches the view and its mediator before handing over the data. Later runs reuse the cached
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using proto;
using melbeVo;

namespace melbeVo
{
	public class UI_DoRaiseCommand : CommandBasic
	{
 
		private UI_DoRaise    _view           =   null;

		public UI_DoRaiseCommand () {}
  
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_DoRaise.ToString();
            }
		}

		public override void OnCreate()
		{
            proxy = new UI_DoRaiseProxy(NAME);
		}

		protected override void OnExecute(IEvent evt)
		{
			// Any other payload shape is ignored, so the panel is neither created nor updated.
			if (null == evt.GetValue() || (evt.GetValue() as Array).Length != 1) return;
			var data = (evt.GetValue() as Array).GetValue(0) as UI_DoRaiseProxy.DoRaiseInitData;

			if (null == _view)
			{
				Canvas CANVAS = GameConfig.CANVAS;
				if (null != CANVAS)
				{
					UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_DoRaise", (obj) =>
						{
							GameObject subUi = UGUItools.CreateCompByPrefab(obj, CANVAS.gameObject, false);
							_view = UGUItools.addCompTo<UI_DoRaise>(subUi);
							subUi.gameObject.SetActive(false);

							mediator = new UI_DoRaiseMediator(_view, NAME);

							_view.InitData(data);
						});
				}
			}
			else
			{
				_view.InitData(data);
			}
		}

		protected override void OnDispose()
		{

		}
	}
}
