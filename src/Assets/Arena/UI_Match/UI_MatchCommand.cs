/*
 * Command that opens the match screen. The first run builds a UI_MatchCtr under the main canvas
 * and wires a mediator to it; later runs reuse that view and only call initUIData to refresh it.
 */
using UnityEngine;
using proto;
using AssetBundles;

namespace melbeVo
{
    public class UI_MatchCommand : CommandBasic
    {
        private UI_MatchCtr matchScene;
        private GameObject canvas;

        public static string NAME
        {
            get { return CMD_Enum.UI_Match.ToString(); }
        }

        protected override void OnExecute(IEvent evt)
        {
            if (matchScene == null)
            {
                canvas = GameConfig.CANVAS.gameObject;
                matchScene = UGUItools.createCompByName<UI_MatchCtr>("UI_MatchCtr", canvas.gameObject);
                mediator = new UI_MatchMediator(matchScene, NAME);
            }
            else
            {
                matchScene.initUIData();
            }
        }

        public override void OnCreate()
        {
            // The proxy is built here, so its stage table and random name list load when the
            // command is created.
            proxy = new UI_MatchProxy(NAME);

        }

        protected override void OnDispose()
        {
            facade.RemoveCmd(UI_ChangeSetCommand.NAME);
        }
    }
}
