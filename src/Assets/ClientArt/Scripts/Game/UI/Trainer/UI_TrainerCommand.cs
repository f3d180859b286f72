/*
 * Opens the trainer panel. On first execution it loads the UI_Trainer prefab from the UI bundle
 * asynchronously, places it under the root canvas, creates its mediator and sends a trainer check
 * request for the combo stored in UI_TrainerProxy.comboVO. Later executions reuse the view and
 * only resend the request and replay the sound. The panel's content is filled later, when the
 * check response reaches the mediator.
 */
using UnityEngine;
using System;
using melbeVo;
using proto;
public class UI_TrainerCommand : CommandBasic
{
	UI_Trainer _uiTrainer;

	/// <summary>
	/// The command, proxy and mediator are all created under this one name, which the other trainer
	/// classes use to find them.
	/// </summary>
	public static string NAME { get { return CMD_Enum.UI_Trainer.ToString (); } }
	public override void OnCreate ()
	{
		proxy = new UI_TrainerProxy (NAME);
	}
	protected override void OnDispose ()
	{
	}
	UI_TrainerProxy _proxy ()
	{
		if (Facade.instance.HasCmd (NAME))
			return (UI_TrainerProxy)Facade.instance.GetProxy (NAME);
		return null;
	}
	protected override void OnExecute (IEvent evt)
	{
		if (_uiTrainer == null) {
			string bundle_name = Enum_Bundle.ui_bundle.ToString ();
			
			CommonDataMgr.GetBundlePrefab (bundle_name, Enum_UI.UI_Trainer.ToString (), delegate(GameObject x) {
				_uiTrainer = UGUItools.createCompByPrefab<UI_Trainer> (x, UGUItools.RootCanvas ().gameObject, true, true);
				mediator = new UI_TrainerMediator (_uiTrainer, NAME);
				UIHelper.SetActive (false, _uiTrainer.gameObject);
				_uiTrainer.transform.localRotation = Quaternion.Euler (Vector3.zero);
				GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.jiemian);
				
				// comboVO must be set before executing, as UI_TrainerMediator.ToTrainer does; its
				// id string is converted to an integer request id.
				new C2S_TRAINER_CHECK_REQ ().execute (new C2S_TRAINER_CHECK_REQ.TrainerCheckData () { id = (uint)Convert.ToInt32 (UI_TrainerProxy.comboVO.id) });
				UIHelper.SetActive (true, _uiTrainer.gameObject);
			});
		} else {
			new C2S_TRAINER_CHECK_REQ ().execute (new C2S_TRAINER_CHECK_REQ.TrainerCheckData () { id = (uint)Convert.ToInt32 (UI_TrainerProxy.comboVO.id) });
			UIHelper.SetActive (true, _uiTrainer.gameObject);
			GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.jiemian);
		}
	}
}
