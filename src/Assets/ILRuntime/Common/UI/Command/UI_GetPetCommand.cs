/*
 * Opens the pet-acquisition screen. The command expects exactly one argument, a
 * UI_GetPet.GetPetInitData, then loads the UI_GetPet prefab from the UI bundle asynchronously and
 * places it under the top root canvas. It attaches the view and the mediator and hands the data to
 * the view, which turns itself back on once it is both awake and initialized.
 */
using UnityEngine;
using CoreGameLib;
using UnityEngine.UI;
using LitJson;

namespace melbeVo
{
    public class UI_GetPetCommand : CommandBasic
    {
        private UI_GetPet _view;

        public static string NAME { get { return CMD_Enum.UI_GetPet.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_GetPetProxy(UI_GetPetCommand.NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            object[] args = evt.GetValue() as object[];
            // Any other argument shape returns without loading, so no view is created.
            if (args == null || args.Length != 1)
            {
                return;
            }
            var data = (UI_GetPet.GetPetInitData)args[0];

            // The load finishes in a callback, so _view and mediator stay null until it fires.
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_GetPet", (obj) =>
            {
                GameObject go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_UP);
                _view = UGUItools.addCompTo<UI_GetPet>(go);
                // Stays hidden until UI_GetPet.TryWork activates it after both GameAwake and
                // InitData have run.
                go.gameObject.SetActive(false); 
                mediator = new UI_GetPetMediator(_view, UI_GetPetCommand.NAME);
                
                _view.InitData(data);
            });
        }

        protected override void OnDispose()
        {
        }
    }
}
