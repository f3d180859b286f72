/*
 * Runs one combo training session as a timed sequence of two rounds. Loadprefab sets up the battle
 * camera, then initCamera and waitForStart prepare the pets and either show the guide or dispatch
 * Combo_ToNext. A Combo_ToStart event starts round one after one second. Each round is a chain of
 * timers: 2 s ready, 36 s dance, then 6 s show time. ToStart, GameUpdate and the timer callbacks
 * coordinate through the proxy's isStart and isDance flags and the counters in this class. After
 * round two the result is checked, sent to the server if any star was earned, and then shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;
using NetBuffer.Net.Event;
using NetBuffer.Net.Protocol;
using AssetBundles;


/// <summary>
/// 连击流程的状态与逻辑控制，注意与UI_ComboCtr组件的区别
/// </summary>
public class ComboScene : ViewBasic
{
	private GameObject _light;
	private UI_LeaveBattle ui_leaveBattle;
	private bool isPause = false;

	/// <summary>
	/// Set once the finish request has been sent.
	/// </summary>
	private bool isStartGetResult = false;
	/// <summary>
	/// Counts rounds, starting at 1 on the first ToStart; the round ends in the next round's
	/// ToStart while this is below 2.
	/// </summary>
	private int roundNum = 0;
	private ComboResultData _resultData;
	/// <summary>
	/// Keeps waitForShowResult to one run, whether it is started by the server reply or directly
	/// when no star was earned.
	/// </summary>
	private bool isToGetResult = false;

	/// <summary>
	/// Collects frame time until one second passes; each full second adds one to _curTrainTime.
	/// </summary>
	private float _trainDeltaTime = 0;
	private int _curTrainTime = 0;
	private int _cdTime = 0;
	private float total_time = 12;
	private float _trainTotalTime = 12;
	/// <summary>
	/// Time since the dance began; when it is 0, GameUpdate starts the pets on the next frame.
	/// </summary>
	private float _train_delta_time = 0;
	private bool is_can_set = true;
	private bool _canAddScore;
	private bool is_win;

	private bool isAllStart = false;
	/// <summary>
	/// The countdown is 88 seconds, which is two rounds of 2 + 36 + 6 seconds.
	/// </summary>
	private float _total_time = 88f;
	private float _cur_time = 88f;
	private float _delta_all_time;
	private float _delta_delta_all_time = 0;

	private GameObject _Canvas;

	protected override void GameAwake()
	{

	}

	protected override void GameOnDestroy()
	{
		TimerMgr.UnRegister("startClip");
		TimerMgr.UnRegister("Dance");
		TimerMgr.UnRegister("ShowTime");
		// Only rounds 1 and 2 create a Circle timer.
		TimerMgr.UnRegister(string.Format("Circle_{0}",1));
		TimerMgr.UnRegister(string.Format("Circle_{0}",2));

		facade.RemoveEvent (Enum_NetEvent.Disconnected.ToString (),WifiOn);
		facade.RemoveEvent (Event_Enum.PauseBattle.ToString (),PauseBattle);
		melbeVo.Facade.instance.RemoveEvent (Event_Enum.Combo_ToStart.ToString (),Combo_ToStart);
		melbeVo.Facade.instance.RemoveEvent (Event_Enum.Trainer_FinishRsp.ToString (),Trainer_FinishRsp);
		if (ui_leaveBattle != null) {
			GameObject.Destroy (ui_leaveBattle.gameObject);
		}
	}

	protected override void GameStart()
	{
		// The camera and pet setup runs as a coroutine because it waits for bundles to load.
		StartCoroutine (Loadprefab ());
		facade.AddEvent (Enum_NetEvent.Disconnected.ToString (), WifiOn);
		melbeVo.Facade.instance.AddEvent (Event_Enum.Combo_ToStart.ToString (), Combo_ToStart);
		melbeVo.Facade.instance.AddEvent (Event_Enum.Trainer_FinishRsp.ToString (), Trainer_FinishRsp);


		melbeVo.CommonDataMgr.LoadDanceAudio (Enum_BgMusicType.None,ComboSceneProxy.curComboVO.backGoundMusic,delegate(AudioClip clip) {
			BackGroundMusic.instance.PlayBgSound(ResMgr.battleBGMusic, true, 0.5f);
		});


		_light = GameObject.Find ("PET_light");
		if (_light != null) {
			_light.GetComponent<Light> ().cullingMask = UIHelper.MakeLayerMask (new int[] {
				Enum_Layer.pet1.GetHashCode(),
				Enum_Layer.pet2.GetHashCode(),
				Enum_Layer.pet3.GetHashCode(),
				Enum_Layer.pet4.GetHashCode(),
				Enum_Layer.pet5.GetHashCode()
			}, false);
		}


		facade.AddEvent (Event_Enum.PauseBattle.ToString (), PauseBattle);

	}

	/// <summary>
	/// The server has accepted the finish request, so the result can now be shown.
	/// </summary>
	private bool Trainer_FinishRsp(object[] args)
	{
		StartCoroutine (waitForShowResult ());
		return true;
	}

	private bool Combo_ToStart(object[] args)
	{
		//播放开始动画
		TimerMgr.Register ("Combo_ToStart", 1F, delegate {
			ToStart ();
		}, null, null);
		
		return true;
	}

	private bool PauseBattle(object[] args)
	{
		// args[0] says whether to pause or to resume.
		bool is_pause = Convert.ToBoolean (args[0]);
		if (ui_leaveBattle == null) {
			// The leave-battle panel is loaded on the first pause, and the pause is applied only
			// after it exists.
			CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString (), "UI_LeaveBattle", delegate(GameObject x) {
				ui_leaveBattle = x.createCompByPrefab<UI_LeaveBattle> (UGUItools.RootCanvasGo_DOWN, true, true);
				pauseGame (is_pause);
			});
		} else {
			pauseGame (is_pause);
		}
		return true;
	}

	private void pauseGame(bool is_pause,bool is_audio_ignore_timescale = false)
	{
		UIHelper.SetActive (is_pause, ui_leaveBattle.gameObject);
		isPause = is_pause;
		if (isPause) {
			// A time scale of 0 makes GameUpdate and ToStart return early. Coroutine
			// WaitForSeconds also waits while it is 0.
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
		if (!is_audio_ignore_timescale) {
			BackGroundMusic.instance.PauseBgSound (isPause);
			BackGroundMusic.PauseEffectAllSound (isPause);
		}
	}

	private bool WifiOn(object[] args)
	{
		if (isStartGetResult) {

		} else {

		}
		return true;
	}

	/// <summary>
	/// Returns null once the combo command is no longer registered, so the timer callbacks below
	/// stop without error.
	/// </summary>
	private ComboSceneProxy _proxy()
	{
		if(Facade.instance.HasCmd(ComboSceneCommand.NAME))
		{
			return (ComboSceneProxy)Facade.instance.GetProxy(ComboSceneCommand.NAME);
		}
		return null;
	}
	private void ToStart()
	{
		if (Time.timeScale == 0) {
			return;
		}
		if (_proxy ()==null) {
			return;
		}
		isAllStart = true;
		Facade.instance.DispatchEvent (new GameEvent (Event_Enum.ComboUI_FlyUI.ToString (),false));
		// The per-second dance counters are cleared before each round.
		reset ();
		roundNum ++;
		_proxy ().ResetRoundComboList (roundNum);
		_proxy ().petsCtr.initRoundTag (roundNum);
		CommonDataMgr.GetBundlePrefab (Enum_Bundle.item_bundle.ToString (), "E_UI_ReadyStart", delegate(GameObject x) {
			EvaluateEffect o = x.createCompByPrefab<EvaluateEffect> (GameConfig.CANVAS.gameObject, true, false);
			o.transform.localPosition = new Vector3 (0, 160, 0);
			o.aliveTimelen = 2;

			GameConfig.PlayAudioEffect_UI (Enum_SoundEffect_UI.ready, null);
			TimerMgr.Register("startClip", 1F, delegate {
				GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.start, null);
			}, null, null);

		});
		_proxy ().petsCtr.PlaySpecialAction (4);
		// After the 2 s ready effect, the dance phase begins and GameUpdate starts counting.
		TimerMgr.Register ("Dance", 2F, delegate {
			if (_proxy ()==null) {
				return;
			}
			_proxy ().isStart = true;
			_proxy ().isDance = true;

			// After 36 s of dance, isDance goes false while isStart stays true, so GameUpdate
			// stops creating combos during show time.
			TimerMgr.Register ("ShowTime", 36F, delegate {
				if (_proxy ()==null) {
					return;
				}
				Facade.instance.DispatchEvent (new GameEvent (Event_Enum.ComboUI_FlyUI.ToString (),true));
				_proxy ().isStart = true;
				_proxy ().isDance = false;
				CommonDataMgr.GetBundlePrefab (Enum_Bundle.item_bundle.ToString (), "E_UI_Showtime", delegate(GameObject x) {
					EvaluateEffect o = x.createCompByPrefab<EvaluateEffect> (GameConfig.CANVAS.gameObject, true, false);
					o.transform.localPosition = new Vector3 (0, 160, 0);
					o.aliveTimelen = 2;

				});
				facade.DispatchEvent (new GameEvent (Event_Enum.BattleCameraCtr.ToString (), Enum_BattleCameraType.RotateCameraMiddle, _proxy ().posL, _proxy ().posR, _proxy ().petsCtr.GetCameraArgs (true)));
				_proxy ().petsCtr.PlayShowTime ();
				Facade.instance.DispatchEvent (new GameEvent (Event_Enum.ComboUI_ShowComboEffect.ToString (),0,false));
				// Named by round so that GameOnDestroy can remove each round's timer.
				TimerMgr.Register (string.Format ("Circle_{0}",roundNum), 6F, delegate {
					if (_proxy ()==null) {
						return;
					}

					// After round 1, the pets stop and the next round starts at once, without the
					// 1 s delay that Combo_ToStart adds.
					if (roundNum <2) {
						_proxy ().isStart = false;
						_proxy ().isDance = false;
						_proxy ().petsCtr.StopAll ();
						ToStart();
					} else {
						Facade.instance.DispatchEvent (new GameEvent (Event_Enum.ComboUI_FlyUI.ToString (),true));
						_proxy ().petsCtr.StopAll ();
						_resultData = _proxy ().CheckResult ();
						// With no star, no request is sent and the result is shown directly;
						// otherwise Trainer_FinishRsp shows it.
						if (_resultData.starNum <= 0) {
							StartCoroutine (waitForShowResult ());
						} else {
							new C2S_TRAINER_FINISH_REQ().execute(new C2S_TRAINER_FINISH_REQ.TrainerFinishData(){
								id = (uint)Convert.ToInt32 (_resultData.comboLayerID),
								score = _resultData.score
							});
							isStartGetResult = true;
						}
					}
					
				}, null,null);
			}, null, null);
		}, null, null);

	}

	private IEnumerator waitForShowResult()
	{
		if (!isToGetResult) {
			isToGetResult = true;
			float wait_time = 1f;
			yield return new WaitForSeconds (wait_time);
			// Waits 1 s, plays the win or lose animation, and after 2 s more opens the result UI.
			_resultData.isFirst = ComboSceneProxy.isFirstCheck;
			_proxy ().petsCtr.PlayResult (_resultData.starNum <= 0 ? true : false);
			yield return new WaitForSeconds (2f);
			UI_ComboResultMediator.ShowComboResult (_resultData); 
		}
	}



	/// <summary>
	/// Short waits let the camera settle before the pets and the combo pool are set up.
	/// </summary>
	private IEnumerator waitForStart()
	{

		yield return new WaitForSeconds (0.8f);
		_proxy ().petsCtr.initDog (false);
		_proxy ().initPool ();
		yield return new WaitForSeconds (0.3f);
		// Guide mode shows the guide, and a normal run dispatches Combo_ToNext, which leads to
		// Combo_ToStart.
		if (_proxy ().isGuide) {
			Facade.instance.DispatchEvent (new GameEvent(Event_Enum.Combo_ShowGuide.ToString(),_proxy().GetOtherGuideData()));
		} else {
			Facade.instance.DispatchEvent (new GameEvent(Event_Enum.Combo_ToNext.ToString(),null));
		}
	}

	public void initCamera()
	{
		_proxy ().battleCameraCtr = Camera.main.gameObject.AddComponent<BattleCameraCtr> ();
		_proxy ().battleCameraCtr.initDataForCombo (_proxy ().posL, _proxy ().posR, Enum_BattleType.Single);
		facade.DispatchEvent (new GameEvent (Event_Enum.BattleCameraCtr.ToString (), Enum_BattleCameraType.ForComboCameraInit, _proxy ().posL, _proxy ().posR, _proxy ().petsCtr.GetCameraArgs (true)));
		// Uses the camera positions of the proxy, so it needs the proxy to exist.
		StartCoroutine (waitForStart ());
	}

	private ComboSceneProxy comboProxy()
	{
		return (ComboSceneProxy)Facade.instance.GetProxy (ComboSceneCommand.NAME);
	}

	private void reset()
	{
		total_time = 12;
		_trainTotalTime = 12;
		_trainDeltaTime = 0;
		_curTrainTime = 0;
		_cdTime = 0;
		_train_delta_time = 0;
		is_can_set = true;
	}

	protected override void GameUpdate()
	{
		if (Time.timeScale == 0) {
			return;
		}
			
		if (_proxy ()==null) {
			return;
		}
		if (_proxy ().isStart) {

			if (_proxy ().isDance) {
				// Runs on the first dance frame and again after reset at second 35: it starts the
				// pets and scores a jump.
				if (_train_delta_time == 0) {
					_canAddScore = true;
					_proxy ().petsCtr.StartAll (roundNum);
					facade.DispatchEvent(new GameEvent (Event_Enum.Dance_CalculateJumpScore.ToString (),true));
				}
				// Passes the time before this frame's increment, so the first call gets 0.
				comboProxy ().CreateComboByTime (_train_delta_time);
				_train_delta_time += Time.deltaTime;
				_trainDeltaTime += Time.deltaTime;
				// For example, at 60 fps about 60 frames pass before _curTrainTime goes up by one.
				if (_trainDeltaTime >= 1) {
					_curTrainTime ++;
					_trainDeltaTime = 0;
					// At seconds 12, 24 and 35, equipment is scored and the pets are restarted, or
					// at 35 the counters are reset.
					if (_curTrainTime == 12 || _curTrainTime == 24 || _curTrainTime == 35) {
						_canAddScore = true;
						facade.DispatchEvent(new GameEvent (Event_Enum.Dance_CalculateEquipScore.ToString ()));
						if (_curTrainTime == 12 || _curTrainTime == 24) {
							_proxy ().petsCtr.StartAll (roundNum);
						}
						if (_curTrainTime == 35) {
							reset ();
						}
					}
					if (_canAddScore) {
						facade.DispatchEvent(new GameEvent (Event_Enum.Dance_CalculateJumpScore.ToString (),true));
					}

				}

			}

		}

		// The match countdown sends the remaining seconds to the UI once per second. The tick that
		// finds 0 clears isAllStart.
		if (isAllStart) {
			_delta_all_time += Time.deltaTime;
			_delta_delta_all_time += Time.deltaTime;
			if (_delta_delta_all_time >= 1) {
				if (_cur_time == 0) {
					isAllStart = false;
				}
				_delta_delta_all_time = 0;
				_cur_time --;
				Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_UpdateTime.ToString(),_cur_time));
			}
		}

	}



	/// <summary>
	/// Waits for the UI camera first, then loads the BattleCamera prefab. initCamera runs only if
	/// the prefab loads.
	/// </summary>
	IEnumerator Loadprefab()
	{
		string ui_bundle = Enum_Bundle.ui_bundle.ToString();
		yield return BundleKit.NeedUI_camera();
		_Canvas = GameConfig.CANVAS.gameObject;
		yield return AssetBundleManager.CoroutineLoadAsset (ui_bundle, "BattleCamera", typeof(GameObject), (request) => {
			GameObject obj = request.GetAsset<GameObject> ();
			if (obj != null) {
				obj.CreateCompByPrefab();
				initCamera ();
			}

		});
	}
}
