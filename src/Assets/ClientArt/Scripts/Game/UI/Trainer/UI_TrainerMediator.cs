/*
 * Connects the trainer panel to game events. A check response makes UI_TrainerProxy build the
 * assessment, which is then passed to the view. A start click picks an action from the assessment
 * flags, and cooldown updates are forwarded to the view. ToTrainer is the static entry point that
 * stores the combo and then runs the trainer command, registering it first if needed. Handlers are
 * added in OnCreate and removed in OnDispose.
 */
using UnityEngine;
using System;
using melbeVo;
using proto;
public class UI_TrainerMediator : MediatorBasic
{
	UI_Trainer _view;

	public UI_TrainerMediator (ViewBasic view, string NAME)
		: base (view, NAME)
	{
		this._view = view as UI_Trainer;
	}
	protected override void OnCreate ()
	{		
		Facade.instance.AddEvent (Event_Enum.Trainer_CheckRsp.ToString (), Trainer_CheckRsp);
		Facade.instance.AddEvent (Event_Enum.Trainer_ClickStart.ToString (), Trainer_ClickStart);
		Facade.instance.AddEvent (Event_Enum.Trainer_UpdateCdTime.ToString (), Trainer_UpdateCdTime);
	}
	protected override void OnDispose ()
	{
		Facade.instance.RemoveEvent (Event_Enum.Trainer_CheckRsp.ToString (), Trainer_CheckRsp);
		Facade.instance.RemoveEvent (Event_Enum.Trainer_ClickStart.ToString (), Trainer_ClickStart);
		Facade.instance.RemoveEvent (Event_Enum.Trainer_UpdateCdTime.ToString (), Trainer_UpdateCdTime);
	}
	bool Trainer_UpdateCdTime (params object[] args)
	{
		// args holds a flag followed by the remaining seconds; the seconds may arrive as any
		// convertible number and are narrowed to float.
		bool is_ok = Convert.ToBoolean (args [0]);
		float time = (float)Convert.ToDouble (args [1]);
		if (_view != null) {
			_view.UpdateCD (is_ok, time);
		}
		return true;
	}
	bool Trainer_CheckRsp (params object[] args)
	{
		DebugTool.LogGreen ("Trainer_CheckRsp()::");
		// The response is built into the proxy's data before the view reads it, so InitTrainerData
		// must run first.
		TRAINER_CHECK_RSP _rsp = (TRAINER_CHECK_RSP)args [0];
		_proxy ().InitTrainerData (_rsp);
		if (_view != null) {
			_view.InitData (_proxy ()._trainerData);
		}
		return true;
	}
	UI_TrainerProxy _proxy ()
	{
		if (Facade.instance.HasCmd (UI_TrainerCommand.NAME))
			return (UI_TrainerProxy)Facade.instance.GetProxy (UI_TrainerCommand.NAME);
		return null;
	}
	bool Trainer_ClickStart (params object[] args)
	{
		// Follows the same priority as the panel's button labels. When all conditions are met, it
		// stores the combo and starts training. Otherwise the trainer condition, then the other
		// conditions, decide which leave path runs, and each leave path first dispatches
		// Trainer_LeaveTrainer.
		if (_proxy ()._trainerData.isOK) {
			TrainerProxy.comboDate = _proxy ()._trainerData.comboVO;
			TrainerProxy.isFirst = true;
			new C2S_TRAINER_START_REQ ().execute ();
		} else if (_proxy ()._trainerData.isTrainerOK) {
			Facade.instance.DispatchEvent (new GameEvent (Event_Enum.Trainer_LeaveTrainer.ToString (), null));
			CommonDataMgr.EnterModelByType (new EnterModelData () { linkID = 8 });
		} else if (_proxy ()._trainerData.isOtherOK) {
			Facade.instance.DispatchEvent (new GameEvent (Event_Enum.Trainer_LeaveTrainer.ToString (), null));
			CommonDataMgr.RegisterGetTipCommand (new InitHelpData () { id = 300 });
		} else {
			Facade.instance.DispatchEvent (new GameEvent (Event_Enum.Trainer_LeaveTrainer.ToString (), null));
			CommonDataMgr.EnterModelByType (new EnterModelData () { linkID = 8 });
		}
		
		return true;
	}

	public static void ToTrainer (ComboVO _vo)
	{
		UI_TrainerProxy.comboVO = _vo;
		// A registered command is executed directly; otherwise it is registered first and then
		// executed through the facade.
		if (Facade.instance.HasCmd (UI_TrainerCommand.NAME))
			(Facade.instance.GetCmd (UI_TrainerCommand.NAME) as UI_TrainerCommand).execute (new GameEvent (UI_TrainerCommand.NAME));
		else {
			Facade.instance.RegisterCmd (typeof(UI_TrainerCommand), UI_TrainerCommand.NAME);
			Facade.instance.ExecuteCmd (new GameEvent (UI_TrainerCommand.NAME));
		}
	}
}
