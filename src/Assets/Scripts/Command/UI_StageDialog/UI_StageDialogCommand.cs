/*
 * Executing this command loads the UI_StageDialog prefab from the UI bundle and builds the view
 * under the lower root canvas. It then attaches a mediator and initializes the view. OnCreate
 * builds the proxy first, so its pet data exists before the view reads it.
 */
using melbeVo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_StageDialogCommand : CommandBasic
{
	public static new string NAME
	{
		get { return CMD_Enum.UI_StageDialog.ToString (); }
	}

	public override void OnCreate()
	{
		proxy = new UI_StageDialogProxy (NAME);
	}

	protected override void OnDispose()
	{
	}

	protected override void OnExecute(IEvent evt)
	{
		AssetBundles.AssetBundleManager.StartCoroutine (LoadUI (), string.Empty);
	}

	IEnumerator LoadUI()
	{
		string ui_bundle = Enum_Bundle.ui_bundle.ToString ();
		yield return AssetBundles.AssetBundleManager.StartCoroutine (UIHelper.LoadPrefab (ui_bundle, "UI_StageDialog", (obj) => {
			UI_StageDialog view = UGUItools.createCompByPrefab<UI_StageDialog> (obj, UGUItools.RootCanvasGo_DOWN, true, true);

			// The mediator stores the view in a static field, which the mediator's ShowDialog
			// later uses.
			mediator = new UI_StageDialogMediator (view, NAME);

			view.InitData (null);

			view.transform.localRotation = Quaternion.Euler (Vector3.zero);
		}), string.Empty);
	}
}
