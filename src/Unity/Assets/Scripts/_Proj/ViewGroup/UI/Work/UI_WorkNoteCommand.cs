/*
 * Opens the work note panel. The command registers a UI_WorkNoteProxy under its name, and
 * UI_WorkNote later finds that proxy by the same name and removes the command after hiding. Each
 * execution expects one boxed NoteType argument. The first run loads and builds the "UI_WorkNote"
 * prefab, while later runs reuse the cached view. In both cases the type is wrapped in a new
 * WorkNoteInitData.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_WorkNoteCommand : CommandBasic
    {
        private UI_WorkNote _view;
		public static string NAME
		{
			get
			{
				return CMD_Enum.UI_WorkNote.ToString();
			}
		}

        public override void OnCreate()
		{
			// UI_WorkNote's TUIWorkNoteProxy casts the proxy registered here when it looks it up
			// by NAME.
			proxy = new UI_WorkNoteProxy (NAME);
		}

		protected override void OnExecute (IEvent evt)
		{
			// Anything other than exactly one argument is ignored.
			if((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1) { return; }
            // The element must be a boxed NoteType, or the unboxing cast throws.
            UI_WorkNoteProxy.NoteType type = (UI_WorkNoteProxy.NoteType)((object[])evt.GetValue())[0];

            if (_view == null)
            {
                Canvas canvas = GameConfig.CANVAS;
                if (canvas != null)
                {
                    // _view is assigned only when the asynchronous load callback runs.
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_WorkNote", (obj) =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false, false);
                        _view = UGUItools.addCompTo<UI_WorkNote>(go, null, true, false);
                        go.gameObject.SetActive(false);
                        mediator = new UI_WorkNoteMediator(_view, NAME);
                        _view.InitData(new UI_WorkNote.WorkNoteInitData
                        {
                            _noteType = type
                        });
                    });
                }
            }
            else
            {
                // An already built view just receives the new note type, which triggers TryShow
                // again in InitData.
                _view.InitData(new UI_WorkNote.WorkNoteInitData
                {
                    _noteType = type
                });
            }
		}

		protected override void OnDispose ()
		{

		}
    }
}
