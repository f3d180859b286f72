/*
 * Creates the training proxy and builds the training panel lazily. The first execute loads the
 * UI_TrainPet prefab under the game canvas, attaches the view, creates its mediator and
 * initialises it. Later executes only call InitData on the existing view, which asks it to show.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_TrainPetCommand : CommandBasic
    {
        UI_TrainPet _view;

        public static string NAME { get { return CMD_Enum.UI_TrainPet.ToString(); } }
        public UI_TrainPetCommand() { }

        public override void OnCreate()
        {
            this.proxy = new UI_TrainPetProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // If the canvas is null, nothing is loaded and _view stays null, so the next execute
            // tries again.
            if (this._view == null)
            {
                var prefab_canvas = GameConfig.CANVAS;
                if (prefab_canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_TrainPet", delegate (GameObject obj)
                    {
                        GameObject view_obj = UGUItools.CreateCompByPrefab(obj, prefab_canvas.gameObject);
                        this._view = UGUItools.addCompTo<UI_TrainPet>(view_obj);
                        view_obj.gameObject.SetActive(false);
                        this.mediator = new UI_TrainPetMediator(this._view, NAME);
                        this._view.InitData(null);
                    });
                }
            }
            else
            {
                this._view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
