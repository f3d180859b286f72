/*
 * Opens the arena panel. On the first execute it loads the prefab in a coroutine, and on later
 * executes it calls initUI directly. An optional first event argument chooses a sub-screen to jump
 * to. initUI hides the home UI and yard pets, then routes: pending back-to data wins, then the
 * chosen sub-screen, and otherwise the menu itself is shown. A one-second timer then clears the
 * back-to data and sub-screen choice so they act only once.
 */
using System;
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
	public class UI_ArenaCommand: CommandBasic
	{
		GameObject canvas;
		GameObject arenaPanel;
        UI_Arena ui_arenaPanel;

		/// <summary>
		/// Counts initUI calls.
		/// </summary>
		private int _index;
        Enum_SecondUIType secondType = Enum_SecondUIType.None;
		public UI_ArenaCommand():base() {}

        public static new string NAME
        {
            get
            {
                return CMD_Enum.UI_Arena.ToString();
            }
        }

		protected override void OnExecute(IEvent evt)
		{
            // The event value must be a non-empty object array whose first element is an int,
            // which is cast to Enum_SecondUIType; for example, new object[]{
            // (int)Enum_SecondUIType.Match }. Otherwise the previous secondType is kept.
            if (evt != null && (object[])evt.GetValue() != null && ((object[])evt.GetValue()).Length>0)
            {
                secondType = (Enum_SecondUIType)(int)((object[])evt.GetValue())[0];
            }
			if (ui_arenaPanel == null)
			{
                // ui_arenaPanel is still null here; loadUI creates the panel and then calls
                // initUI.
                AssetBundleManager.StartCoroutine(loadUI());
			}
            else
            {
                initUI();
            }
		}

        public override void OnCreate()
        {
            proxy = new UI_ArenaProxy(NAME);
            facade.AddEvent(Event_Enum.ShowOrHideArenaPanel.ToString(), ShowOrHideArenaPanel);
        }

		/// <summary>
		/// Dispose also removes the match, rank and challenge commands that this screen can open,
		/// together with its show/hide listener.
		/// </summary>
		protected override void OnDispose ()
		{
			arenaPanel = null;
			Facade.instance.RemoveCmd (UI_MatchCommand.NAME);
			facade.RemoveEvent(Event_Enum.ShowOrHideArenaPanel.ToString(), ShowOrHideArenaPanel);
			facade.RemoveCmd(UI_ArenaRankCommand.NAME);
			facade.RemoveCmd(UI_PVPChallengeCommand.NAME);
		}

        private IEnumerator loadUI()
        {
            canvas = GameConfig.CANVAS.gameObject;
            yield return AssetBundleManager.CoroutineLoadAsset(Enum_Bundle.ui_bundle.ToString(), "UI_Arena", typeof(GameObject), (AssetBundleOP request)=>
            {
                GameObject obj = request.GetAsset<GameObject>();
                // If the asset is missing, nothing is built and ui_arenaPanel stays null, so the
                // next execute tries the load again.
                if (obj != null)
                {
                    arenaPanel = UGUItools.CreateCompByPrefab(obj, canvas);
                    initUI();
                }
            });
        }

        private void initUI()
        {
            if (ui_arenaPanel == null)
            {
                ui_arenaPanel = UGUItools.addCompTo<UI_Arena>(arenaPanel);
                mediator = new UI_ArenaMediator(ui_arenaPanel, NAME);
                // The new panel starts inactive, and the routing below decides whether it becomes
                // visible.
                UIHelper.SetActive(false, ui_arenaPanel.gameObject);
            }
            ui_arenaPanel.Show();
			facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),UI_HomeNodeAni.NodeAniShowType.All,false));
			facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(),false));
			_index++;
			// When the player is returning from elsewhere, the saved backArgs text is searched for
			// the match or challenge command name to reopen that screen. Otherwise the menu is
			// shown.
			if(GameProxy.m_PlayerInfo.m_backToData!=null && (int)GameProxy.m_PlayerInfo.m_backToData.curBackToState != (int)Enum_BackTo.NO)
			{
				string argsStr = GameProxy.m_PlayerInfo.m_backToData.backArgs.ToString();
				if(argsStr.Contains(UI_MatchCommand.NAME))
				{
					UI_ArenaProxy.enterMatch();
				}
				else if(argsStr.Contains(UI_PVPChallengeCommand.NAME))
				{
					CommonDataMgr.RegisterPVPChallenge();
				}
				else
				{
					UIHelper.SetActive(true, ui_arenaPanel.gameObject);
				}
			}
            else if (secondType == Enum_SecondUIType.Match)
            {
                DebugTool.LogGreen("to match");
                UI_ArenaProxy.enterMatch();
            }
            else if (secondType == Enum_SecondUIType.ChallengePVP)
            {
                DebugTool.LogGreen("to challenge");
                CommonDataMgr.RegisterPVPChallenge();
            }
            else
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                UIHelper.SetActive(true, ui_arenaPanel.gameObject);
            }

			// After one second the back-to data and sub-screen choice are cleared, so later opens
			// show the plain menu.
			TimerMgr.Register("resetBack",1.0f,()=>{
				GameProxy.m_PlayerInfo.m_backToData = null;
                secondType = Enum_SecondUIType.None;
			});
        }
        /// <summary>
        /// args[0] is converted to bool. The panel must already have been created, because it is
        /// used directly.
        /// </summary>
        private bool ShowOrHideArenaPanel(params object[] args)
        {
            bool isShow = Convert.ToBoolean(args[0]);
            UIHelper.SetActive(isShow, ui_arenaPanel.gameObject);
            return true;
        }
	}
}
