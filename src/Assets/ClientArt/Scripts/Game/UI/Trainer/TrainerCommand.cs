/*
 * TrainerCommand creates the shared proxy and a TrainerMediator with no view, and each execution
 * opens the rank screen. TrainerProxy keeps its state in static fields, so every reader and writer
 * sees the same cooldown and challenge data. A one-second timer in the mediator counts the
 * cooldown down and broadcasts it. On Trainer_StartRsp, the mediator copies the challenge into
 * ComboSceneProxy statics, closes both trainer screens and loads the combo scene. ShowTrainer
 * registers the command the first time and then executes it.
 */
using System.Collections.Generic;
using UnityEngine;
using melbeVo;
using proto;

/// <summary>
/// 训练师模块: 打开周冠军界面, 管理挑战冷却, 开始挑战时进入连击场景
/// </summary>
public class TrainerCommand : CommandBasic
{
	public static string NAME { get { return CMD_Enum.Trainer.ToString (); } }

	public override void OnCreate ()
	{
		proxy = new TrainerProxy (NAME);
		// The mediator has no view; it exists only to own the event handlers and the cooldown
		// timer.
		mediator = new TrainerMediator (null, NAME);
	}

	protected override void OnExecute (IEvent evt)
	{
		UI_TrainerRankMediator.ToTrainerRank ();
	}

	protected override void OnDispose ()
	{
	}
}

/// <summary>
/// 训练师挑战的共享数据
/// </summary>
public class TrainerProxy : ProxyBasic
{
	//挑战冷却剩余秒数
	public static float _total_time;
	/// <summary>
	/// UpdateCD only counts down while this is true, and it sets this to false itself when the time
	/// runs out.
	/// </summary>
	public static bool isStartCD;
	//要挑战的连击关
	public static ComboVO comboDate;
	//首次挑战该关 (从考核界面进入), 否则为重新训练
	public static bool isFirst;
	public static int lastHighestScore;

	public TrainerProxy (string NAME)
		: base (NAME)
	{
	}
}

public class TrainerMediator : MediatorBasic
{
	private const string CD_TIMER = "TrainerCD";

	public TrainerMediator (ViewBasic view, string NAME)
		: base (view, NAME)
	{
	}

	protected override void OnCreate ()
	{
		facade.AddEvent (Event_Enum.Trainer_StartRsp.ToString (), Trainer_StartRsp);
		facade.AddEvent (Event_Enum.Trainer_LeaveTrainer.ToString (), Trainer_LeaveTrainer);
		// Registered under CD_TIMER so OnDispose can unregister the same timer by name.
		TimerMgr.UpdateTime (CD_TIMER, UpdateCD, 1f);
	}

	protected override void OnDispose ()
	{
		facade.RemoveEvent (Event_Enum.Trainer_StartRsp.ToString (), Trainer_StartRsp);
		facade.RemoveEvent (Event_Enum.Trainer_LeaveTrainer.ToString (), Trainer_LeaveTrainer);
		TimerMgr.UnRegister (CD_TIMER);
	}

	/// <summary>
	/// 每秒减少冷却时间并通知界面
	/// </summary>
	private void UpdateCD ()
	{
		if (!TrainerProxy.isStartCD) {
			return;
		}
		// With 0.5 seconds left, this gives -0.5, which the next check clamps to 0 and which also
		// stops the countdown.
		TrainerProxy._total_time -= 1f;
		if (TrainerProxy._total_time <= 0) {
			TrainerProxy._total_time = 0;
			TrainerProxy.isStartCD = false;
		}
		// Arguments are (finished, remaining seconds). The tick that reaches zero still dispatches
		// (true, 0), so the UI sees the end of the cooldown.
		facade.DispatchEvent (new GameEvent (Event_Enum.Trainer_UpdateCdTime.ToString (), !TrainerProxy.isStartCD, TrainerProxy._total_time));
	}

	/// <summary>
	/// 开始挑战的应答: 带上参战宠物进入连击场景
	/// </summary>
	bool Trainer_StartRsp (params object[] args)
	{
		ComboVO vo = TrainerProxy.comboDate;
		// A start response with no chosen combo is ignored.
		if (vo == null) {
			return true;
		}
		ComboSceneProxy.petList = (List<TRAINER_START_RSP.ENTRY>)args [0];
		ComboSceneProxy.curComboVO = vo;
		ComboSceneProxy.isFirstCheck = TrainerProxy.isFirst;
		// A first attempt shows 0 as the previous best instead of the stored score.
		ComboSceneProxy.lastHighestScore = TrainerProxy.isFirst ? 0 : TrainerProxy.lastHighestScore;
		// Both trainer screens are torn down before the combo scene is created.
		CloseTrainerUI ();
		SceneVO scene = DataBase.GetData<SceneVO> (vo.sceneId.ToString ());
		BundleKit.CreateScene (typeof(ComboSceneCommand), scene.bundle, scene.scene, CMD_Enum.ComboScene);
		return true;
	}

	bool Trainer_LeaveTrainer (params object[] args)
	{
		CloseTrainerUI ();
		return true;
	}

	private void CloseTrainerUI ()
	{
		CloseUI (UI_TrainerCommand.NAME);
		CloseUI (UI_TrainerRankCommand.NAME);
	}

	/// <summary>
	/// Destroys the view's GameObject when present, then removes the command whether or not a
	/// mediator was found.
	/// </summary>
	private void CloseUI (string name)
	{
		MediatorBasic mdr = facade.GetMediator (name);
		if (mdr != null && mdr.View != null) {
			GameObject.Destroy (mdr.View.gameObject);
		}
		facade.RemoveCmd (name);
	}

	/// <summary>
	/// 打开训练师 (周冠军) 界面
	/// </summary>
	public static void ShowTrainer ()
	{
		// Registers only when absent, so repeated calls reuse the existing command.
		if (!Facade.instance.HasCmd (TrainerCommand.NAME)) {
			Facade.instance.RegisterCmd (typeof(TrainerCommand), TrainerCommand.NAME);
		}
		Facade.instance.ExecuteCmd (new GameEvent (TrainerCommand.NAME));
	}
}
