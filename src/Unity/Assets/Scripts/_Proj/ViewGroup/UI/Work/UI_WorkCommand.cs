/*
 * Opens the work panel when its command runs. On creation it registers a UI_WorkProxy under the
 * command's name. Each execution expects a single-element argument array that holds a UIWorkData.
 * The first run loads the "UI_Work" prefab from the UI bundle, builds it under the game canvas,
 * attaches a UI_Work view and creates its mediator before handing over the data. Later runs reuse
 * the cached view and only pass it the new data.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_WorkCommand : CommandBasic
    {
        private UI_Work _view;
		/// <summary>
		/// The key comes from the CMD_Enum entry, and the proxy and the mediator are both
		/// registered with this same string, so facade lookups by UI_WorkCommand.NAME find them.
		/// </summary>
		public static string NAME
		{
			get
			{
				return CMD_Enum.UI_Work.ToString();
			}
		}

        public override void OnCreate()
		{
			proxy = new UI_WorkProxy (NAME);
		}

		protected override void OnExecute (IEvent evt)
		{
			// An empty array, a null value or an array of any other length is silently ignored; a
			// value that is not an object array throws on the cast.
			if((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1) { return; }
            UI_WorkProxy.UIWorkData data = (UI_WorkProxy.UIWorkData)((object[])evt.GetValue())[0];

            if (_view == null)
            {
                Canvas canvas = GameConfig.CANVAS;
                if (canvas != null)
                {
                    // The prefab load completes through a callback, and _view is assigned only
                    // inside it, so the view exists only once that callback has run.
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Work", (obj) =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false, false);
                        _view = UGUItools.addCompTo<UI_Work>(go, null, true, false);
                        go.gameObject.SetActive(false);
                        mediator = new UI_WorkMediator(_view, NAME);
                        _view.InitData(data);
                    });
                }
            }
            else
            {
                // When the view already exists, the prefab is not loaded again; only the new data
                // is applied.
                _view.InitData(data);
            }
		}

		protected override void OnDispose ()
		{

		}
    }
}
