/*
 * Static helpers for the arena. gameproxy fetches GameProxy from the facade, and enterMatch sets
 * the battle type to DoublePVP before opening matching. It reuses the registered UI_MatchCommand
 * if there is one; otherwise it registers the command and then executes it through the facade.
 * OnCreate also sets DoublePVP.
 */
using UnityEngine;
using proto;
namespace melbeVo
{
	public class UI_ArenaProxy : ProxyBasic
	{
		public UI_ArenaProxy(string NAME) : base(NAME)
		{
            
		}
		
		public override void OnCreate ()
		{
          gameproxy().curBattleType = Enum_BattleType.DoublePVP;
		}
		
		public override void OnDispose ()
		{
			
		}
        public static GameProxy gameproxy()
        {
            return Facade.instance.GetProxy(GameCommand.NAME) as GameProxy;
        }
		public static void enterMatch()
		{
			gameproxy().curBattleType = Enum_BattleType.DoublePVP;
			if(Facade.instance.HasCmd(UI_MatchCommand.NAME))
			{
				(Facade.instance.GetCmd(UI_MatchCommand.NAME) as UI_MatchCommand).execute(new GameEvent(CMD_Enum.UI_Match.ToString(),null));
			}else{
				Facade.instance.RegisterCmd(typeof(UI_MatchCommand),UI_MatchCommand.NAME);
				Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_Match.ToString(),new object[]{}));
			}
		}
	}
}
