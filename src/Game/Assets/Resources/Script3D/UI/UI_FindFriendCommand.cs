/*
 * Opens the friend search panel. The first execute loads and creates the view only when a canvas
 * exists; otherwise it does nothing. The view starts inactive with a mediator and gets
 * InitData(null). Later executes reuse the view, and the event value is ignored.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_FindFriendCommand : CommandBasic
	{
		private UI_FindFriend _view;

		public static string NAME
		{
			get { return CMD_Enum.UI_FindFriend.ToString(); }
		}

		public override void OnCreate()
		{
			proxy = new UI_FindFriendProxy(NAME);
		}

		protected override void OnExecute(IEvent evt)
		{
			if (_view == null)
			{
				Canvas canvas = GameConfig.CANVAS;
				if (canvas != null)
				{
					UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FindFriend", (obj) =>
					{
						GameObject go = UGUItools.CreateCompByPrefab(obj, canvas.gameObject);
						_view = UGUItools.addCompTo<UI_FindFriend>(go);
						go.gameObject.SetActive(false);
						mediator = new UI_FindFriendMediator(_view, NAME);
						_view.InitData(null);
					});
				}
			}
			else
			{
				_view.InitData(null);
			}
		}

		protected override void OnDispose()
		{

		}
	}
}
