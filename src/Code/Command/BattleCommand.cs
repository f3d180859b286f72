/*
 * Builds the battle scene once per command instance. The first execution picks a scene component
 * from the game proxy's current battle type and wraps it in a BattleMediator. Later executions
 * return early while that scene still exists. Disposal removes the battle-result command and
 * destroys the scene object.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 战斗场景: 按当前战斗类型创建 PVE (单人/双人), PVP 或过关斩将的场景
    /// </summary>
    public class BattleCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.Battle.ToString(); }
        }

        private SceneBasic _scene;

        public override void OnCreate()
        {
            // Creating the BattleProxy registers it with the Facade under this command's name, so
            // other code can look it up with GetProxy(BattleCommand.NAME).
            proxy = new BattleProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_scene != null)
            {
                return;
            }
            switch (gameproxy().curBattleType)
            {
                case Enum_BattleType.DoublePVP:
                    // Only the DoublePVP scene gets InitData before the mediator is attached. Any
                    // battle type not listed here falls through to the PVE scene.
                    BattleSceneForPVP _pvp = UGUItools.createCompByName<BattleSceneForPVP>("BattleScene", null);
                    _pvp.InitData();
                    _scene = _pvp;
                    break;
                case Enum_BattleType.PVPChallenge:
                    _scene = UGUItools.createCompByName<BattleSceneForPVPChallenge>("BattleScene", null);
                    break;
                default:
                    _scene = UGUItools.createCompByName<BattleSceneForPVE>("BattleScene", null);
                    break;
            }
            mediator = new BattleMediator(_scene, NAME);
        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(UI_BattleResultCommand.NAME);
            if (_scene != null)
            {
                Object.Destroy(_scene.gameObject);
            }
        }

        GameProxy gameproxy()
        {
            // Assumes the GameCommand proxy is registered, since the cast result is used at once
            // to read curBattleType.
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }
    }
}
