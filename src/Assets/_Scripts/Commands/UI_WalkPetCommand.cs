/*
 * Opens the walk-pet screen: creating the command sets up its proxy, and executing it starts a
 * coroutine that waits for the UI camera, loads the walk-pet prefab from the UI bundle and places
 * it under the shared canvas. It then attaches the view component, shows it, and wires a mediator
 * to that view.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
	public class UI_WalkPetCommand : CommandBasic
	{
		private UI_WalkPet _view;

        public UI_WalkPetCommand()
        {
        }        
        
        public static string NAME
		{
			get { return CMD_Enum.UI_WalkPet.ToString(); }
		}
		
		
		
		
		public override void OnCreate()
		{
			proxy = new UI_WalkPetProxy(NAME);
		}
		
		protected override void OnExecute(IEvent evt)
		{
            AssetBundleManager.StartCoroutine(LoadUI(), string.Empty);
		}
		
		
		private IEnumerator LoadUI()
		{
            yield return BundleKit.NeedUI_camera();
            // The canvas is read after the camera wait, so the load callback parents the new
            // instance to whatever canvas was configured at that point.
            Canvas _canvas = GameConfig.CANVAS;
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_WalkPet", (obj) =>
            {
                GameObject gl = UGUItools.CreateCompByPrefab(obj, _canvas.gameObject, false, false);
                _view = UGUItools.addCompTo<UI_WalkPet>(gl, null, true, false);

                gl.gameObject.SetActive(true);
                // The mediator is created before Ready is called on the view, and only after the
                // instance has been activated.
                mediator = new UI_WalkPetMediator(_view, NAME);                
                _view.Ready();
            }
            );
		}
		
		
		
		protected override void OnDispose()
		{
			
		}
		
		

	}
}
