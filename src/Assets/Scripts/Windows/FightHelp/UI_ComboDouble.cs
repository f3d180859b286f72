/*
 * A pooled two-button prompt: the player must hit both the left and the right button, either as a
 * double tap or as a double long press. InitData places the prompt, takes its time limit from the
 * scene proxy, builds the effects when the combo type changes, and then starts either the timeout
 * or the guide animation. GameUpdate adds up each button's reaction and hold times and fires the
 * timeout judgement. The down and up handlers judge through isNeedCheckDoubleClick or
 * isNeedCheckDoublePress. Both paths end in toEnd, which reports the result, spawns an effect over
 * each button and returns the item to the proxy's pool.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_ComboDouble : PoolItem {
	private ComboData _comboData;
	private GameObject _leftBtn;
	private GameObject _rightBtn;

	private Transform _leftParent;
	private Transform _rightParent;

	private Animator _leftGuideAni;
	private Animator _rightGuideAni;

	/// <summary>
	/// Kept across pool reuse so that the effects are rebuilt only when the combo type changes;
	/// starts as None.
	/// </summary>
	private Enum_ComboType _lastComboType;

	/// <summary>
	/// Added only for DoubleLongPress effects; otherwise stays null, and every use checks for null.
	/// </summary>
	private ComboCD _leftPressCombo;
	private ComboCD _rightPressCombo;

	/// <summary>
	/// For DoubleClick, true means that side has not been tapped yet; while it is true, that side's
	/// reaction timer runs.
	/// </summary>
	private bool _isLeftClick;
	private bool _isRightClick;

	private bool _isLeftPress;
	private bool _isRightPress;

	private float _delta_left_click;
	private float _delta_right_click;
	/// <summary>
	/// Hold durations, handed to CheckDoublePress when the prompt is judged.
	/// </summary>
	private float _delta_left_press;
	private float _delta_right_press;

	/// <summary>
	/// Per-side timers that emit a combo tick every 0.2s of holding.
	/// </summary>
	private float _delta_left_press_combo_time;
	private float _delta_right_press_combo_time;

	/// <summary>
	/// Timeout limit; InitData replaces this default with the proxy's click or press limit.
	/// </summary>
	private float initTime = 1.0f;

	/// <summary>
	/// While true, _delta_init_time counts toward initTime, and reaching it forces a judgement.
	/// </summary>
	private bool _is_start_init;
	private float _delta_init_time;
	
	protected override void GameAwake() {
		_leftBtn = transform.Find("left").gameObject;
		_rightBtn = transform.Find("right").gameObject;
		_leftParent = _leftBtn.transform.FindChild("parent");
		_rightParent = _rightBtn.transform.FindChild("parent");
		_leftGuideAni = _leftBtn.transform.FindChild("anim/UI_GameGuider_Type").GetComponent<Animator>();
		_rightGuideAni = _rightBtn.transform.FindChild("anim/UI_GameGuider_Type").GetComponent<Animator>();
	}

	protected override void GameOnDestroy() {
	}

	protected override void GameStart() {
		UGUIEventListener.Get(_leftBtn, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Down).onDown = handleClick;
		UGUIEventListener.Get(_leftBtn, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Up).onUp = handleUp;
		UGUIEventListener.Get(_rightBtn, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Down).onDown = handleClick;
		UGUIEventListener.Get(_rightBtn, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Up).onUp = handleUp;
	}

	private ComboSceneProxy _proxy() {
		if(Facade.instance.HasCmd(ComboSceneCommand.NAME)) {
			return (ComboSceneProxy)Facade.instance.GetProxy(ComboSceneCommand.NAME);
		}

		return null;
	}

	/// <summary>
	/// Needs ComboData and a live proxy. It does not reset the timers itself; Free does that.
	/// </summary>
	public override void InitData (IData data) {
		_comboData = data as ComboData;
		transform.localPosition = _comboData.createPos;

		initTime = _comboData.comboType == Enum_ComboType.DoubleClick ? _proxy().clickLimitTime : _proxy().pressLimitTime;

		// When the type repeats, the effects and ComboCD from the previous use are kept.
		if(_lastComboType == Enum_ComboType.None || _lastComboType != _comboData.comboType) {
			_lastComboType = _comboData.comboType;
			_proxy().CreateEffectByComboType(_leftParent.gameObject, _comboData, (x)=>{
				if(_comboData.comboType == Enum_ComboType.DoubleLongPress) {
					_leftPressCombo = x.addCompTo<ComboCD>();
				}
			});
			_proxy().CreateEffectByComboType(_rightParent.gameObject, _comboData, (x)=>{
				if(_comboData.comboType == Enum_ComboType.DoubleLongPress) {
					_rightPressCombo = x.addCompTo<ComboCD>();
				}
			});
		}

		// In guide mode the timeout is not started here; the guide animation is shown on both
		// buttons instead.
		if(!_proxy().isGuide) {
			_is_start_init = true;
		} else {
			UIHelper.SetActive(true, _leftGuideAni.gameObject, _rightGuideAni.gameObject);
			_leftGuideAni.SetInteger("ID", 1);
			_rightGuideAni.SetInteger("ID", 1);

		}

		// Reaction timers run only for DoubleClick; press timers start only when a button goes
		// down.
		if(_comboData.comboType == Enum_ComboType.DoubleClick) {
			_isLeftClick = true;
			_isRightClick = true;
		}
	}

	/// <summary>
	/// For DoubleClick, clearing a side's flag freezes its reaction time, and judging waits until
	/// both sides are tapped. For the other type, a press starts that side's hold timer.
	/// </summary>
	private void handleClick(GameObject go) {
		if(go == _leftBtn) {
			if(_comboData.comboType == Enum_ComboType.DoubleClick) {
				_isLeftClick = false;
				isNeedCheckDoubleClick(true);
			} else {
 				if(_leftPressCombo != null) {
					_leftPressCombo.isShowPress(true);
				}
				_isLeftPress = true;

			}
		} else if(go == _rightBtn) {
			if(_comboData.comboType == Enum_ComboType.DoubleClick) {
				_isRightClick = false;
				isNeedCheckDoubleClick(true);
			} else {
 				if(_rightPressCombo != null) {
					_rightPressCombo.isShowPress(true);
				}
				_isRightPress = true;

			}
		}
	}

	/// <summary>
	/// Taps judge only once both sides are tapped, for example with a left tap at 0.3s and a right
	/// tap at 0.5s giving CheckDoubleClick(0.3, 0.5). A call with is_click false comes from the
	/// timeout and forces MISS without the boom effect.
	/// </summary>
	private void isNeedCheckDoubleClick(bool is_click = true) {
		bool _shouldBeInChecking = false;
		Enum_Evaluate _evaluateType = Enum_Evaluate.MISS;
		bool isCreateBoom = true;
		if(is_click) {
			bool _canJudge = (!_isLeftClick && !_isRightClick);
			if(_canJudge) {
				_is_start_init = true;
				_shouldBeInChecking = true;
				_evaluateType = _proxy().CheckDoubleClick(_delta_left_click, _delta_right_click);
			}
		} else {
			_shouldBeInChecking = true;
			_evaluateType = Enum_Evaluate.MISS;
			isCreateBoom = false;
		}

		if(_shouldBeInChecking) {
			// Guide mode always ends as PERFECT, moves the guide on and skips the score report.
			if(_proxy().isGuide) {
				//guide 会强制为PERFECT
				_evaluateType = Enum_Evaluate.PERFECT;
				facade.DispatchEvent(new GameEvent(Event_Enum.Combo_ToNext.ToString()));

				toEnd(_evaluateType, isCreateBoom, false);
			} else {
				toEnd(_evaluateType, isCreateBoom);
			}
		}
	}

	/// <summary>
	/// When is_add is false, no Combo_AddNumByType is sent. The item returns to the pool last, so
	/// nothing should touch it after this call.
	/// </summary>
	private void toEnd(Enum_Evaluate _type, bool is_create_boom, bool is_add = true) {
		if(is_add) {
			facade.DispatchEvent(new GameEvent(Event_Enum.Combo_AddNumByType.ToString(), _type, 2, is_create_boom));
		}
		_proxy().CreateEvaluateEffectByType(_comboData.comboType,_type, _leftBtn.transform.CalUIPosRelateToCanvas(),is_create_boom);
		_proxy().CreateEvaluateEffectByType(_comboData.comboType,_type, _rightBtn.transform.CalUIPosRelateToCanvas(),is_create_boom);
		_proxy().FreeDoublePool(this, _comboData.comboType);
	}

	/// <summary>
	/// Runs on each release and on timeout. A release on either button judges at once, using
	/// whatever time the other button has built up so far. The boom effect shows only if either
	/// button was held at all.
	/// </summary>
	private void isNeedCheckDoublePress() {
		Enum_Evaluate _evaluateType = _proxy().CheckDoublePress(_delta_left_press, _delta_right_press);
		bool _isCreateBoom = false;
		_is_start_init = true;
		if(_delta_left_press > 0 || _delta_right_press > 0) {
			_isCreateBoom = true;
		}
		if(_proxy().isGuide) {
			// In guide mode a result below PERFECT leaves the prompt up, so the player can try
			// again.
			if(_evaluateType != Enum_Evaluate.PERFECT) {
				return;
			}
			facade.DispatchEvent(new GameEvent(Event_Enum.Combo_ToNext.ToString()));
			toEnd(_evaluateType, _isCreateBoom, false);
		} else {
			toEnd(_evaluateType, _isCreateBoom);
		}
	}
	/// <summary>
	/// Releases matter only for DoubleLongPress; a release after a double tap does nothing.
	/// </summary>
	private void handleUp(GameObject go) {
		if(_comboData.comboType == Enum_ComboType.DoubleLongPress) {
			if(go == _leftBtn) {
	 			if(_leftPressCombo != null) {
					_leftPressCombo.isShowPress(false);
				}
				_isLeftPress = false;
				isNeedCheckDoublePress();
			} else if(go == _rightBtn) {
 				if(_rightPressCombo != null) {
					_rightPressCombo.isShowPress(false);
				}
				_isRightPress = false;
				isNeedCheckDoublePress();
			}
		}
	}

	/// <summary>
	/// Resets the timers and clears the pressed visuals so that a reused item starts unpressed.
	/// </summary>
	public override void Free ()
	{
		base.Free ();
		reset();

		if(_leftPressCombo != null) {
			_leftPressCombo.isShowPress(false);
		}
		if(_rightPressCombo != null) {
			_rightPressCombo.isShowPress(false);
		}
	}

	private void reset() {
		_isLeftClick = false;
		_isRightClick = false;
		
		_isLeftPress = false;
		_isRightPress = false;

		_delta_left_click = 0;
		_delta_right_click = 0;
		_delta_left_press = 0;
		_delta_right_press = 0;
		_delta_left_press_combo_time = 0;
		_delta_right_press_combo_time = 0;

		_is_start_init = false;
		_delta_init_time = 0;

	}
	protected override void GameUpdate() {
		// With no combo scene command, nothing is timed or judged.
		if(_proxy() == null) {
			return ;
		}
		if(_isLeftClick) {
			_delta_left_click += Time.deltaTime;
		}
		if(_isRightClick) {
			_delta_right_click += Time.deltaTime;
		}
		if(_isLeftPress) {

			_delta_left_press += Time.deltaTime;
			_delta_left_press_combo_time += Time.deltaTime;

			// Each 0.2s of holding, outside guide mode, sends one GOOD combo tick; holding both
			// buttons for 1s sends about 10.
			if(_delta_left_press_combo_time >= 0.2f) {
				_delta_left_press_combo_time = 0;
				if(!_proxy().isGuide) {
					Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_AddComboNum.ToString(),Enum_Evaluate.GOOD,1,true));
				}
			}
		}
		if(_isRightPress) {

			_delta_right_press += Time.deltaTime;
			_delta_right_press_combo_time += Time.deltaTime;

			if(_delta_right_press_combo_time >= 0.2f) {
				_delta_right_press_combo_time = 0;
				if(!_proxy().isGuide) {
					Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_AddComboNum.ToString(),Enum_Evaluate.GOOD,1,true));
				}
			}
		}

		// In guide mode the flag stays set, so after the limit the press check runs every frame
		// until it ends the prompt. Outside guide mode the flag is cleared first, so the timeout
		// fires once.
		if(_is_start_init) {
			_delta_init_time += Time.deltaTime;
			if(_delta_init_time >= initTime) {
				if(_proxy().isGuide) {
					isNeedCheckDoublePress();
				} else {
					_is_start_init = false;
					Enum_Evaluate type2 = Enum_Evaluate.MISS;
					if(_comboData.comboType == Enum_ComboType.DoubleClick) {	
						isNeedCheckDoubleClick(false);
					} else if(_comboData.comboType == Enum_ComboType.DoubleLongPress) {	
						type2 = _proxy().CheckDoublePress(_delta_left_press, _delta_right_press);
						isNeedCheckDoublePress();
					}
				}
			}
		}

	}
}
