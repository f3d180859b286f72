/*
 * These are the static entry points for the stage dialog. RegisterStageDialog records whether the
 * start or end dialog is wanted, then registers and executes the command, which creates the proxy
 * and the view. Each call to ShowDialog shows one StagePlotVO and moves to the next one through
 * postDialogueID. When no record is found, it removes the command and dispatches StageDialog_Over.
 * The view is held in a static field, so a later mediator replaces the reference an earlier one
 * set.
 */
using System;
using Component = UnityEngine.Component;
using GameObject = UnityEngine.GameObject;
using DateTime = System.DateTime;

using melbeVo;
using Object=UnityEngine.Object;
using Time=UnityEngine.Time;
using Vector3=UnityEngine.Vector3;

public class UI_StageDialogMediator : MediatorBasic
{
	public UI_StageDialogMediator(ViewBasic view, string NAME) : base(view, NAME)
	{
		_view = view as UI_StageDialog;
	}

	protected override void OnCreate()
	{

	}

	protected override void OnDispose()
	{
		Object.Destroy (_view.gameObject);
		_view = null;
	}

	private static GameProxy gameProxy()
	{
		return (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
	}

	static UI_StageDialogProxy dialogProxy()
	{
		if (Facade.instance.HasCmd (UI_StageDialogCommand.NAME)) {
			return (UI_StageDialogProxy)Facade.instance.GetProxy (UI_StageDialogCommand.NAME);
		} else {
			return null;
		}
	}

	static UI_StageDialog _view;
		
	public static void RegisterStageDialog(bool is_start_dialog_trigger=true)
	{
		// This flag has to be set before the command executes, because the proxy's OnCreate reads
		// it to choose between dialogStart and dialogEnd.
		UI_StageDialogProxy.isStartTriggerDialog = is_start_dialog_trigger;
		Facade.instance.RegisterCmd (typeof(UI_StageDialogCommand), UI_StageDialogCommand.NAME);
		Facade.instance.ExecuteCmd (new GameEvent (UI_StageDialogCommand.NAME));
	}

	/// <summary>
	/// 限于UI_StageDialog
	/// </summary>
	public static void ShowDialog()
	{
		StagePlotVO stagePlotVO = DataBase.HasData<StagePlotVO> (UI_StageDialogProxy.startDialogId.ToString ()) ? DataBase.GetData<StagePlotVO> (UI_StageDialogProxy.startDialogId.ToString ()) : null;

		if (stagePlotVO != null) {
			StageDialogData back = new StageDialogData ();
			back.stagePlotVO = stagePlotVO;
			_view.ShowDialog (back);
			// This advances the chain. For example, showing plot 10 whose postDialogueID is 11
			// makes the next call look up 11.
			UI_StageDialogProxy.startDialogId = stagePlotVO.postDialogueID;
		} else {
			// The dialog also ends here when a postDialogueID points to an id with no StagePlotVO
			// record.
			Facade.instance.RemoveCmd (UI_StageDialogCommand.NAME);
			Facade.instance.DispatchEvent (new GameEvent (Event_Enum.StageDialog_Over.ToString()));
		}
	}
}
