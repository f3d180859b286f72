/*
 * Creates UI_FarmProxy on OnCreate. The first execute loads the UI_Farm prefab from the UI bundle,
 * instantiates it under the main canvas, and builds the mediator around the new view.
 */
using UnityEngine;

namespace melbeVo{
public class UI_FarmCommand : CommandBasic {
	private UI_Farm _view;
	public static string NAME{
		get{return CMD_Enum.UI_Farm.ToString();}
	}


	public override void OnCreate() {
		proxy = new UI_FarmProxy(NAME);
	}

	protected override void OnExecute (IEvent evt){
		if(_view == null){
			UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(),"UI_Farm",delegate(GameObject obj){
				GameObject go = UGUItools.CreateCompByPrefab(obj,GameConfig.CANVAS.gameObject);
				_view = UGUItools.addCompTo<UI_Farm>(go);
				mediator = new UI_FarmMediator(_view,NAME);
			});
		}
	}

	protected override void OnDispose(){

	}
}
}
