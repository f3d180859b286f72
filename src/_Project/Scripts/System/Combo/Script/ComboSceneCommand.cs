/*
 * Command that creates the combo scene with its proxy and mediator, then starts the combo UI
 * command. Disposing it removes the combo UI and result commands.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class ComboSceneCommand : CommandBasic
{
	/**
	*  命令名字
	*/
	public static string NAME
	{
		get
		{
			return CMD_Enum.ComboScene.ToString();
		}
	}

	private ComboScene _scene;

	public override void OnCreate()
	{
		proxy = new ComboSceneProxy(NAME);
	}

	protected override void OnDispose()
	{
		Facade.instance.RemoveCmd(UI_ComboCommand.NAME);
		Facade.instance.RemoveCmd(UI_ComboResultCommond.NAME);
	}

	/// <summary>
	/// Builds the ComboScene object, wraps it in a mediator, then registers and runs the UI_Combo
	/// command.
	/// </summary>
	protected override void OnExecute(IEvent evt)
	{
		_scene = UGUItools.createCompByName<ComboScene> ("ComboScene",null, true);
		mediator = new ComboSceneMediator(_scene, NAME);
		
		Facade.instance.RegisterCmd(typeof(UI_ComboCommand), UI_ComboCommand.NAME);
		Facade.instance.ExecuteCmd (new GameEvent (CMD_Enum.UI_Combo.ToString (), null));
	}

}
