/*
 * Arena menu with buttons for double PVP matching, PVP challenge, an entertainment slot and
 * return. GameStart finds the buttons under m_uiTrans and binds them to handleClick, and it also
 * starts loading a gray material. The challenge unlock level starts at 30 and is replaced in
 * GameAwake by the level of GetTipVO "24". Return hides the menu, restores the home UI through
 * events, clears the battle selection, and may start guide "20003".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_Arena : UI_CommonAni
    {

        GameObject startBattle;
        GameObject returnBtn;
        GameObject pvpChallengeBtn;

        GameObject joyBtn;
		Material _grayMat;

		/// <summary>
		/// Unlock level for the challenge button, used as the default until GameAwake reads the
		/// config.
		/// </summary>
		private int _pvpChallengeOpenLV = 30;

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
			_grayMat = null;
        }
        protected override void GameAwake()
        {
			base.GameAwake();
			_pvpChallengeOpenLV = Convert.ToInt32(DataBase.GetData<GetTipVO>("24").level);
        }
        private void handleClick(GameObject go)
        {
            if (go == startBattle)
            {
                UIHelper.SetActive(false, gameObject);
                gameproxy().curBattleType = Enum_BattleType.DoublePVP;
                UI_ArenaProxy.enterMatch();
            }
            else if (go == pvpChallengeBtn)
            {
				gameproxy().curSelectStageItemData = null;
				GameProxy.PvpType = Enum_PvpType.None;
				// For example, with an unlock level of 30 a level-25 player gets text 357
				// formatted with "30", and the menu stays open.
				if (GameProxy.m_PlayerInfo.playervo.lev < _pvpChallengeOpenLV) {
					MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID ("357", _pvpChallengeOpenLV.ToString ()));
					return;
				}

				// The battle type is set and the challenge registered only after closeUI finishes
				// with a 0.2-second delay.
				closeUI(()=>{
					gameproxy().curBattleType = Enum_BattleType.PVPChallenge;
					UIHelper.SetActive(false, gameObject);
					CommonDataMgr.RegisterPVPChallenge();
				}, 0.2f);
			} else if (go == joyBtn)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33",String.Empty));
                gameproxy().curSelectStageItemData = null;
				GameProxy.PvpType = Enum_PvpType.None;
            }
            else if (go == returnBtn)
            {
                // Return is ignored while the home node reports that closing is not allowed.
                if(!UI_HomeNode.CanCloseClick())
				{
					return;
				}
                UIHelper.SetActive(false, gameObject);
                gameproxy().curBattleType = Enum_BattleType.None;
				facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
			                                       UI_HomeNodeAni.NodeAniShowType.All,true));
				facade.DispatchEvent(new GameEvent(Event_Enum.Home_ShowOrHideYardSpace.ToString(),true));
                facade.DispatchEvent (new GameEvent (Event_Enum.Pet_ShowOrHideYardPet.ToString (), true));
				facade.DispatchEvent(new GameEvent(Event_Enum.Match_ResetInitState.ToString(),null));
				gameproxy().curSelectStageItemData = null;
				GameProxy.PvpType = Enum_PvpType.None;

				// The guide is tried only at exactly level 8 and only when the per-player
				// PlayerPrefs key "<id>UI_DailyTask" is absent. If back-to data exists, its state
				// must also be NO.
				if(gameproxy().me.playervo.lev == 8)
				{
					if(GameProxy.m_PlayerInfo.m_backToData!=null)
					{
						if(GameProxy.m_PlayerInfo.m_backToData!=null && (int)GameProxy.m_PlayerInfo.m_backToData.curBackToState == (int)Enum_BackTo.NO
						   && !PlayerPrefs.HasKey(gameproxy().me.playervo.id+"UI_DailyTask")){
							GameGuiderMediator.TryDoGuider(-1,"20003");
						}
					}else{
						if(!PlayerPrefs.HasKey(gameproxy().me.playervo.id+"UI_DailyTask")){
							GameGuiderMediator.TryDoGuider(-1,"20003");
						}
					}					
				}

				ResMgr.battleBGMusic = null;
            }
        }
		
		private void loadMaterial()
		{
			UGUItools.LoadAssetByAssetBundle<Material>(
				Enum_Bundle.ui_bundle.ToString(),"Gray",
				obj =>
				{
					_grayMat = obj;
					// Replaces the loaded material's shader with the one Shader.Find returns for
					// the same name.
					_grayMat.shader = Shader.Find(_grayMat.shader.name);
				});
		}
		
		private GameProxy gameproxy()
		{
			return facade.GetProxy(GameCommand.NAME) as GameProxy;
		}
		
        protected override void GameStart()
        {
            startBattle = m_uiTrans.FindChild ("center/Arena/StartRace").gameObject;
			pvpChallengeBtn = m_uiTrans.FindChild ("center/Selection/StartRace").gameObject;
            joyBtn = m_uiTrans.FindChild("center/Joy/StartRace").gameObject;
            returnBtn = m_uiTrans.FindChild("top/Return/Return").gameObject;

			loadMaterial();
            UIHelper.OnClick(handleClick, startBattle, returnBtn, pvpChallengeBtn, joyBtn);

        }
    }
}
