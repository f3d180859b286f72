/*
 * Connects combo events to the UI_Combo view. OnCreate subscribes seven handlers, and OnDispose
 * removes the same seven. Each handler unpacks its object[] arguments, calls one view method and
 * returns true.
 */
using System;
using melbeVo;
using UnityEngine;

public class UI_ComboMediator : MediatorBasic {

	private UI_Combo _view;

	/// <summary>
	/// If the view is not a UI_Combo, _view is null.
	/// </summary>
	public UI_ComboMediator (ViewBasic view, string NAME) : base (view, NAME)
	{
		_view = view as UI_Combo;
	}

	protected override void OnCreate ()
	{
		facade.AddEvent(Event_Enum.ComboUI_ChangeEvaluateNum.ToString(), ComboUI_ChangeEvaluateNum);
		facade.AddEvent(Event_Enum.ComboUI_ChangePetScore.ToString(), ComboUI_ChangePetScore);
		facade.AddEvent(Event_Enum.ComboUI_ShowComboEffect.ToString(), ComboUI_ShowComboEffect);
		facade.AddEvent(Event_Enum.ComboUI_UpdateTime.ToString(), ComboUI_UpdateTime);
		facade.AddEvent(Event_Enum.ComboUI_FlyUI.ToString(), Combo_Start);
		facade.AddEvent(Event_Enum.ComboUI_ShowGuideTip.ToString(),ComboUI_ShowGuideTip);
		facade.AddEvent(Event_Enum.Combo_ShowGuide.ToString(), Combo_ShowGuide);
	}

	protected override void OnDispose ()
	{
		facade.RemoveEvent(Event_Enum.ComboUI_ChangeEvaluateNum.ToString(), ComboUI_ChangeEvaluateNum);
		facade.RemoveEvent(Event_Enum.ComboUI_ChangePetScore.ToString(), ComboUI_ChangePetScore);
		facade.RemoveEvent(Event_Enum.ComboUI_ShowComboEffect.ToString(), ComboUI_ShowComboEffect);
		facade.RemoveEvent(Event_Enum.ComboUI_UpdateTime.ToString(), ComboUI_UpdateTime);
		facade.RemoveEvent(Event_Enum.ComboUI_FlyUI.ToString(), Combo_Start);
		facade.RemoveEvent(Event_Enum.ComboUI_ShowGuideTip.ToString(),ComboUI_ShowGuideTip);
		facade.RemoveEvent(Event_Enum.Combo_ShowGuide.ToString(), Combo_ShowGuide);
	}

	private bool Combo_ShowGuide(object[] args) {
		ComboData _data = (ComboData)args[0];
		// A null ComboData is ignored, and the handler still returns true.
		if(_data == null) {
			return true;
		}
		Vector2 _pos = _data.guidePos;
		string _tipContent = _data.guideID.GetTextByID();

		_view.ShowGuide(_pos, _tipContent);

		return true;
	}

	private bool ComboUI_ShowGuideTip(object[] args) {
		string _desc = args[0].ToString();

		// The position argument is optional and defaults to zero.
		Vector2 _pos = args.Length > 1 ? (Vector2)args[1] : Vector2.zero;
		_view.FillTip(_pos, _desc, true);
		return true;
	}

	private bool Combo_Start(object[] args) {
		bool _is_start = Convert.ToBoolean(args[0]);

		_view.PlayUpDown(_is_start);
		return true;
	}

	private bool ComboUI_UpdateTime(object[] args) {
		_view.UpdataTime(Convert.ToInt32(args[0]));
		return true;
	}

	private bool ComboUI_ShowComboEffect(object[] args) {
		int _num = Convert.ToInt32(args[0]);
		// Minus when only the number is sent; any second argument, whatever its value, makes it
		// false.
		bool _is_minus = (args.Length > 1 ? false : true) ;
		_view.UpdateCombo(_num, _is_minus);
		return true;
	}

	private bool ComboUI_ChangePetScore(object[] args) {
		// A direct unboxing cast, so the argument must be a boxed int.
		_view.UpdateScore((int)args[0]);
		return true;
	}

	private bool ComboUI_ChangeEvaluateNum(object[] args) {
		// Unboxed as int before the enum cast, so the sender must box an int, not the enum.
		Enum_Evaluate _type = (Enum_Evaluate)(int)args[0];
		int _num = (int)args[1];
		_view.UpdateNum(_num, _type);

		return true;
	}


}
