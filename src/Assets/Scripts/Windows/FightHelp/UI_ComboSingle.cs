/*
 * A pooled one-button prompt for Click or LongPress. InitData resets the timers, picks the time
 * limit, builds the effects when the type changes and starts the timeout, or the guide animation
 * in guide mode. A tap is judged at once by its reaction time. A long press sends combo ticks
 * while held and is judged on timeout by its total hold time. Each judged path ends with
 * freeSinglePool.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_ComboSingle : PoolItem {
	public ComboData _comboData;
	/// <summary>
	/// True until the prompt is tapped; while true, _delta_time grows as the reaction time.
	/// </summary>
	private bool _isStart;
	private Animator _guideAni;
	private GameObject _parent;

	private Enum_ComboType _lastComboType;
	private ComboCD _pressCombo;

	/// <summary>
	/// True while the button is held; it drives _press_time and the 0.2s combo ticks.
	/// </summary>
	private bool _startPress;
	private float _press_time;
	private float _delta_time;
	private float _press_combo_time;

	private float initTime = 1.0f;

	private bool _isStartInit;
	private float _delta_init_time;
	
	protected override void GameAwake() {
		_parent = transform.FindChild("parent").gameObject;
		_guideAni =  transform.FindChild("anim/UI_GameGuider_Type").GetComponent<Animator>();
	}

	private ComboSceneProxy _proxy() {
		if(Facade.instance.HasCmd(ComboSceneCommand.NAME)) {
			return (ComboSceneProxy)Facade.instance.GetProxy(ComboSceneCommand.NAME);
		}

		return null;
	}

	public override void InitData (IData data) {
		reset();
		_comboData = data as ComboData;
		// Click uses clickLimitTime; LongPress uses pressLimitTime.
		initTime = _comboData.comboType == Enum_ComboType.Click ? _proxy().clickLimitTime : _proxy().pressLimitTime;
		transform.localPosition = _comboData.createPos;
		_isStart = true;

		if(_lastComboType == Enum_ComboType.None || _lastComboType != _comboData.comboType) {
			_proxy().CreateEffectByComboType(_parent, _comboData, (x)=>{
				if(_comboData.comboType == Enum_ComboType.LongPress) {
					_pressCombo = x.addCompTo<ComboCD>();
				}
			});
			_lastComboType = _comboData.comboType;
		}

		// Clears the pressed visual left over from an earlier use of this pooled item.
		if(_pressCombo != null) {
			_pressCombo.isShowPress(false);
		}

		// In guide mode the timeout starts only when the player presses.
		if(!_proxy().isGuide) {
			_isStartInit = true;
		} else {
			UIHelper.SetActive(true, _guideAni.gameObject);
			_guideAni.SetInteger("ID", 1);		}
	}

	/// <summary>
	/// A Click is judged and freed on the press itself; a LongPress only starts holding here.
	/// </summary>
	private void handleClick(GameObject go) {
		if(go == gameObject) {
			if(_comboData.comboType == Enum_ComboType.Click) {
				_isStart = false;
				if(_proxy().isGuide) {
					facade.DispatchEvent(new GameEvent(Event_Enum.Combo_ToNext.ToString()));
					
					_proxy().CreateEvaluateEffectByType(_comboData.comboType, Enum_Evaluate.PERFECT, _comboData.createPos, true);
				} else {
					// Judged by the reaction time since InitData, and reported with count 1 and
					// the boom effect.
					Enum_Evaluate type = _proxy().CheckSingleClickEvaluate(_delta_time); 
					facade.DispatchEvent(new GameEvent(Event_Enum.Combo_AddNumByType.ToString(), type, 1, true));
					_proxy().CreateEvaluateEffectByType(_comboData.comboType, type, _comboData.createPos, true);
				}
				_proxy().freeSinglePool(this, _comboData.comboType);
			} else {
				_startPress = true;
				if(_pressCombo != null) {
					_pressCombo.isShowPress(true);
				}

				if(!_proxy().isGuide) {
					Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_AddComboNum.ToString(),Enum_Evaluate.GOOD,1,true));
				} else {
					_isStartInit = true;
				}
			}
		}
	}

	/// <summary>
	/// Releasing stops the hold but does not judge; the timeout judges it later by the total
	/// _press_time.
	/// </summary>
	private void handleUp(GameObject go) {
		if(_comboData.comboType == Enum_ComboType.LongPress) {
			if(go == gameObject) {
				if(_pressCombo != null) {
					_pressCombo.isShowPress(false);
				}

				_startPress = false;
				// In guide mode a release also starts the timeout, which then ends as PERFECT.
				if(_proxy().isGuide) {
					_isStartInit = true;
				}
			}
		}
	}

	public override void Free ()
	{
		base.Free ();
		reset();
		if(_pressCombo != null) {
			_pressCombo.isShowPress(false);
		}
	}

	protected override void GameOnDestroy() {

	}

	protected override void GameStart() {
		UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Down).onDown = handleClick;
		UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString(), false, Enum_Key.Up).onUp = handleUp;
	}

	private void reset() {
		_isStartInit = false;
		_startPress = false;
		_isStart = false;

		_delta_time = 0;
		_press_time = 0;
		_delta_init_time = 0;
		_press_combo_time = 0;
	}

	protected override void GameUpdate() {
		if(_proxy() == null) {
			return ;
		}
		// On timeout, guide mode always gives PERFECT. Otherwise, an untapped Click is judged with
		// a reaction time of 0, and a tapped one stays MISS. A LongPress is judged by hold time,
		// with the boom effect only if it was held at all.
		if(_isStartInit) {
			_delta_init_time += Time.deltaTime;
			if(_delta_init_time >= initTime) {
				if(_proxy().isGuide) {					
					_proxy().CreateEvaluateEffectByType(_comboData.comboType, Enum_Evaluate.PERFECT ,_comboData.createPos, true);

					facade.DispatchEvent(new GameEvent(Event_Enum.Combo_ToNext.ToString()));
					_proxy().freeSinglePool(this, _comboData.comboType);

				} else {
					Enum_Evaluate type = Enum_Evaluate.MISS; 
					if(_comboData.comboType == Enum_ComboType.Click) {
						if(_isStart) {
							type = _proxy().CheckSingleClickEvaluate(0); 
							_proxy().CreateEvaluateEffectByType(_comboData.comboType, type, _comboData.createPos, false);
						}
					} else {
						type = _proxy().CheckPress(_press_time);
						_proxy().CreateEvaluateEffectByType(_comboData.comboType, type, _comboData.createPos, _press_time > 0 ? true : false);
					}
					// The timeout result is reported without the boom effect, and then the item
					// goes back to the pool.
					facade.DispatchEvent(new GameEvent(Event_Enum.Combo_AddNumByType.ToString(), type, 1, false));
					_proxy().freeSinglePool(this, _comboData.comboType);
				} 
			}
		}
		if(_isStart) {
			_delta_time += Time.deltaTime;
		}
		if(_startPress) {
			_press_time += Time.deltaTime;

			_press_combo_time += Time.deltaTime;
			// Each 0.2s of holding sends one GOOD combo tick, except in guide mode.
			if(_press_combo_time >= 0.2f) {
				_press_combo_time = 0;
				if(!_proxy().isGuide) {
					Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Combo_AddComboNum.ToString(),Enum_Evaluate.GOOD,1,true));
				}
			}
		}
	}
}
