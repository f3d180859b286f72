/*
 * Opens the collect act. The event value must be an object[] holding exactly one CollectActData,
 * or the call is ignored. On the first call, it loads the UI_CollectAct prefab from the UI bundle
 * asynchronously and creates it under the upper root canvas. It then hides the prefab, attaches
 * the view and mediator, and passes in the data. Later calls pass new data to the existing view.
 */
using UnityEngine;

namespace melbeVo
{
	public class UI_CollectActCommand : CommandBasic
    {
		private UI_CollectAct _view;

		public static string NAME
		{
			get { return CMD_Enum.UI_CollectAct.ToString(); }
		}

		public override void OnCreate ()
		{
			proxy = new UI_CollectActProxy (NAME);
		}


		protected override void OnExecute (IEvent evt) {


			if (evt.GetValue () == null || (evt.GetValue () as object[]).Length != 1)
				return;


			UI_CollectActProxy.CollectActData data = (UI_CollectActProxy.CollectActData)((evt.GetValue () as object[])[0]);


			if (_view == null)
            {
                GameObject canvas = UGUItools.RootCanvasGo_UP;
                // With no upper root canvas, nothing is created and the data is dropped.
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_CollectAct", (GameObject obj) =>
                    {

                        GameObject go = UGUItools.CreateCompByPrefab(obj, canvas);
                        _view = UGUItools.addCompTo<UI_CollectAct>(go);
                        // The view stays hidden until its TryWork activates it after awake and
                        // init.
                        go.gameObject.SetActive(false);
                        mediator = new UI_CollectActMediator(_view, NAME);
                        // The data is captured by the callback, so it is applied once the asset
                        // has loaded, not during this call.
                        _view.InitData(data);
                    });
                }
			}
			else {

				_view.InitData (data);
			}
		}
		
		protected override void OnDispose () {
		}
	}
}
