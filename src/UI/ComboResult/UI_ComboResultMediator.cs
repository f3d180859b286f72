/*
 * Mediator for the combo result screen: disposing it destroys the view. ShowComboResult stores the
 * data in a static proxy field, registers the command, then executes it with the same data.
 */
using melbeVo;
using UnityEngine;

/// <summary>
/// 连击结算界面
/// </summary>
public class UI_ComboResultMediator : MediatorBasic
{
	private UI_ComboResult _view;

	public UI_ComboResultMediator(ViewBasic view, string NAME) : base(view, NAME)
	{
		_view = view as UI_ComboResult;
	}

	protected override void OnDispose()
	{
		if (_view != null)
		{
			GameObject.Destroy(_view.gameObject);
		}
	}

	/// <summary>
	/// 打开连击结算
	/// </summary>
	public static void ShowComboResult(ComboResultData data)
	{
		UI_ComboResultProxy.comboResultData = data;
		Facade.instance.RegisterCmd(typeof(UI_ComboResultCommond), UI_ComboResultCommond.NAME);
		Facade.instance.ExecuteCmd(new GameEvent(UI_ComboResultCommond.NAME, data));
	}
}
