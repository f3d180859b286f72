/*
 * Opens the team dance screen. OnCreate registers a UI_TeamDanceProxy under NAME, and OnExecute
 * clears the social back flag and starts LoadUI as a coroutine. LoadUI waits for the UI camera,
 * loads the UI_TeamDance prefab from the UI bundle and places it under the shared canvas. It then
 * builds the mediator and initialises the proxy and the view, in that order. OnDispose shows the
 * social centre again and destroys the view if one was made.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
	public class UI_TeamDanceCommand : CommandBasic
	{

        GameObject _Canvas;
	    private UI_TeamDance _uiTeamDance;
	    private GameObject m_uiTeamDanceGO;
        private UI_TeamDance m_uiTeamDanceUI;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_TeamDance.ToString();
            }
        }

        public UI_TeamDanceCommand()
		{
			
		}

		protected override void OnExecute (IEvent evt)
		{
            // This static flag is shared with UI_TeamDance.leaveTeam, which returns at once while
            // it is false.
            UI_CommonSocialProxy.isCanBack = false;
            AssetBundleManager.StartCoroutine(LoadUI(), string.Empty);
		}

        protected override void OnDispose()
        {
			facade.DispatchEvent(new GameEvent(Event_Enum.Social_ShowOrHideCenter.ToString(),new object[]{true}));
			if (_uiTeamDance != null)
			{
				GameObject.Destroy(_uiTeamDance.gameObject);
			}
        }

		public override void OnCreate ()
		{
			proxy =new UI_TeamDanceProxy(NAME);
		}

	    private UI_TeamDanceProxy teamDanceProxy()
		{
			return facade.GetProxy (NAME) as UI_TeamDanceProxy;
		}

		IEnumerator LoadUI()
		{
            yield return BundleKit.NeedUI_camera();

            _Canvas = GameConfig.CANVAS.gameObject;

            string _bundle = Enum_Bundle.ui_bundle.ToString();

            yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(_bundle, "UI_TeamDance", (GameObject obj) =>
            {
                this.m_uiTeamDanceGO = obj;
                this._uiTeamDance = UGUItools.createCompByPrefab<UI_TeamDance>(this.m_uiTeamDanceGO, this._Canvas, true, true);
                _uiTeamDance.transform.localRotation = Quaternion.Euler(Vector3.zero);

                // The mediator is created only after the view exists, because it is given the view
                // instance.
                mediator = new UI_TeamDanceMediator(_uiTeamDance, NAME);
            


                teamDanceProxy().InitData(null, null);

                SocialDanceDataUI _data = new SocialDanceDataUI();
                
                _uiTeamDance.InitData(_data);

            }), string.Empty);

		}
	}

    public class EnterTeamData : IData
    {
        /// <summary>
        /// 队伍ID
        /// </summary>
        public int teamID;
        /// <summary>
        /// 地图ID
        /// </summary>
        public int mapID;
    }
}
