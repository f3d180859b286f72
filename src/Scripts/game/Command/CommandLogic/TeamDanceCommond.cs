/*
 * Command for the team dance mode: executing it builds the TeamDanceScene, then registers and runs
 * the UI command. Disposing it removes the UI commands, destroys the scene and resets shared
 * battle and reward state.
 */
using UnityEngine;


namespace melbeVo
{
	public class TeamDanceCommond : CommandBasic
	{
		public static string NAME
		{
			get	{	return CMD_Enum.TeamDance.ToString(); }
		}
		
		TeamDanceScene _scene = null;

		protected override void OnExecute (IEvent evt)
		{
			_scene = UGUItools.createCompByName<TeamDanceScene>("TeamDanceScene", null, true, false);
			Facade.instance.RegisterCmd(typeof(UI_TeamDanceCommand), UI_TeamDanceCommand.NAME);

			Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_TeamDance.ToString(), null));
		}
		
		protected override void OnDispose ()
		{
			Facade.instance.RemoveCmd(UI_TeamDanceCommand.NAME);
			Facade.instance.RemoveCmd(UI_TeamInviteCommand.NAME);
			if (_scene != null)
			{
				GameObject.Destroy(_scene.gameObject);
			}
			// Resets the globals so the next scene starts without stale battle music or queued
			// rewards.
			GameProxy.isBackFromBattle = true;
			ResMgr.battleBGMusic = null;
			CommonDataMgr.rewardQueue.Clear();
		}

		public override void OnCreate ()
		{
			ResMgr.battleBGMusic = null;
		}
	}
}
