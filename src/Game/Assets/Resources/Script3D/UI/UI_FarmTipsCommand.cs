/*
 * Handles the farm tips command. It expects an event value that is an object[] with exactly one
 * FarmTipsInitData. The first execute loads the prefab asynchronously, creates it inactive under
 * the canvas, and attaches the view and mediator before passing the data. Later executes reuse the
 * view.
 */
using UnityEngine;
using melbeVo;

namespace melbeVo
{
	public class UI_FarmTipsCommand : CommandBasic
	{
		private UI_FarmTips _view;

		public static string NAME
		{
			get { return CMD_Enum.UI_FarmTips.ToString(); }
		}

		public override void OnCreate()
		{
			proxy = new UI_FarmTipsProxy(NAME);
		}

		protected override void OnExecute(IEvent evt)
		{
			if (evt.GetValue() == null
				|| (evt.GetValue() as object[]).Length != 1)
				return;

			// The cast throws if the single element is not a FarmTipsInitData.
			UI_FarmTips.FarmTipsInitData data = (UI_FarmTips.FarmTipsInitData)(evt.GetValue() as object[])[0];

			if (_view == null)
			{
				UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FarmTips", (obj) =>
				{
					GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
					_view = UGUItools.addCompTo<UI_FarmTips>(go);
					go.gameObject.SetActive(false);
					mediator = new UI_FarmTipsMediator(_view, NAME);
					_view.InitData(data);
				});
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
