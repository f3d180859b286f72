/*
 * Swaps the team dance map on Team_ChangeMap. It loads either the default map record "1" or a
 * ShowMapVO passed with the event from its bundle, places it under a shared teamScene parent and
 * aligns it to the normal scene's transform.
 */
using UnityEngine;


namespace melbeVo
{
	public class TeamDanceScene : ViewBasic
	{
		GameObject mapParentGO;

		ShowMapVO normalShowMapVO;

		protected override void GameAwake ()
		{
		}
		
		protected override void GameStart ()
		{
			normalShowMapVO = DataBase.GetData<ShowMapVO>("1");
			facade.AddEvent(Event_Enum.Team_ChangeMap.ToString(), ChangeMap);
		}
		
		protected override void GameUpdate ()
		{
		}
		
		protected override void GameOnDestroy()
		{
			if (mapParentGO != null)
			{
				UIHelper.DestroyAllChildren(mapParentGO.transform);
			}
			facade.RemoveEvent(Event_Enum.Team_ChangeMap.ToString(), ChangeMap);
		}

		public bool ChangeMap(object[] args)
		{
			// When args[0] is true the default map is used; otherwise args[1] must be a ShowMapVO.
			bool _needNormal = System.Convert.ToBoolean(args[0]);
			ShowMapVO _vo = _needNormal ? normalShowMapVO : (ShowMapVO)args[1];

			// Reuses an existing teamScene object, or else creates one under Space.
			if (mapParentGO == null)
			{
				GameObject _go = GameObject.Find("teamScene");
				if (_go == null)
				{
					mapParentGO = UGUItools.createObjTo("teamScene", GameObject.Find("Space"), true);
				}
				else
				{
					mapParentGO = _go;
				}
			}

			CommonDataMgr.GetBundlePrefab(_vo.bundle.ToString(), _vo.prefab, (obj)=>
			{
				// Hides the common dance scene and clears the previous map before adding the new
				// one.
				facade.DispatchEvent(new GameEvent(Event_Enum.CommonDance_ShowOrHideScene.ToString(), new object[]{false}));
				UIHelper.DestroyAllChildren(mapParentGO.transform);
				GameObject _goo = UGUItools.CreateCompByPrefab(obj, mapParentGO);
				_goo.transform.position = CommonDanceSceneProxy._normalScene.transform.position;
				_goo.transform.rotation = CommonDanceSceneProxy._normalScene.transform.rotation;

				melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(_goo);
			});
			return true;
		}
	}
}
