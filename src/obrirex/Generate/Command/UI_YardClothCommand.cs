/*
 * Opens the yard cloth screen in response to a command event whose payload's first element is an
 * int, cast to a YardClothType. On the first run, if a canvas is configured, it loads the
 * "UI_YardCloth" prefab from the UI bundle and instantiates it under that canvas. In the load
 * callback it keeps the view hidden, builds the mediator and dispatches YardCloth_Enter. Later
 * runs reuse the existing view and only dispatch Enter.
 */
using System.CodeDom;
using System.Runtime.CompilerServices;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_YardClothCommand
		:CommandBasic
	{ 
		
		private UI_YardCloth _view;
		public UI_YardClothCommand()
		{
		}

		public static string NAME
		{
			get
			{
				return CMD_Enum.UI_YardCloth.ToString();
			}
		}

		public override void OnCreate()
		{
			proxy = new UI_YardClothProxy(NAME);
		}
	
		protected override void OnExecute(IEvent evt)
		{
			// The payload must be a non-empty object array; any other input returns without doing
			// anything.
			if(null == (object[])evt.GetValue() || ((object[])evt.GetValue()).Length < 1)
			{
				return;
			}
			UI_YardCloth.YardClothType type = (UI_YardCloth.YardClothType)(int)((object[])evt.GetValue())[0];
			if(null == _view)
			{
				Canvas can = GameConfig.CANVAS;
				if(null != can)
				{
					UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_YardCloth", delegate(GameObject obj)
					{					
						GameObject gamboj = UGUItools.CreateCompByPrefab(obj, can.gameObject, false);
						_view = UGUItools.addCompTo<UI_YardCloth>(gamboj);
						gamboj.gameObject.SetActive(false);
						
						// The mediator is created only once the view exists, and Enter is
						// dispatched after it, so both are ready before the event fires.
						mediator = new UI_YardClothMediator(_view, NAME);
						facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Enter.ToString(), new object[]{type}));
					});	
				}
			}
			else
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_Enter.ToString(), new object[]{type}));
			}
		}
		
		protected override void OnDispose()
		{	
			if(null != _view) GameObject.Destroy(_view.gameObject);
		}
		
	}
}
