/*
 * Mediator for the combo scene, listening for BackFromBattle from creation to disposal. The
 * handler resets the time scale, stores the state to return to with its arguments, swaps the combo
 * command for the home command and loads the home scene. Disposal removes the listener and
 * destroys the scene object.
 */
using UnityEngine;
using melbeVo;

/// <summary>
/// 连击场景: 离开时 (BackFromBattle) 记下返回的界面, 移除场景命令并回到家园
/// </summary>
public class ComboSceneMediator : MediatorBasic
{
	private ComboScene _scene;

	public ComboSceneMediator(ViewBasic view, string NAME) : base(view, NAME)
	{
		_scene = view as ComboScene;
	}

	protected override void OnCreate()
	{
		facade.AddEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);
	}

	protected override void OnDispose()
	{
		facade.RemoveEvent(Event_Enum.BackFromBattle.ToString(), BackFromBattle);
		if (_scene != null)
		{
			Object.Destroy(_scene.gameObject);
		}
	}

	private bool BackFromBattle(object[] args)
	{
		Time.timeScale = 1f;
		// The first argument is unboxed as an int and cast to the return state, so the sender must
		// pass that numeric value.
		Enum_BackToState _state = (Enum_BackToState)(int)args[0];
		GameProxy _game = (GameProxy)facade.GetProxy(GameCommand.NAME);
		_game.me.m_backToData = new BackToData(_state, ConvertDataMgr.GetArgsByBackState(_state));
		facade.RemoveCmd(ComboSceneCommand.NAME);
		facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
		// The home scene's bundle and scene name come from the first entry of the player's scene
		// list.
		SceneVO sceneVO = _game.myScene[0];
		BundleKit.CreateScene(typeof(HomeCommand), sceneVO.bundle, sceneVO.scene, CMD_Enum.HomeScene);
		return true;
	}
}
