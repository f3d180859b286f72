/*
 * Runs the sequence of timed training tasks on screen. A RaisePet_InitTrain event resets the
 * counters and hides the panel. The first task starts only after both the task response and the
 * pet-reached events have arrived, and each of them calls LaunchTask. Every task plays a
 * three-second countdown, shows the required action with a six-second draining bar, and waits
 * until a matching PetTrain_ReachPetMission event marks it done or the bar runs out. FillAns then
 * scores by time left and adds to the proxy's TrainScore; two seconds later LaunchTask moves on,
 * until the task count is reached and the finish event is sent.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using UnityEngine.UI;
using static PetEnum;
using proto;

namespace melbeVo
{
	public class UI_TrainPetTask : ViewBasic
	{
		private Transform _fx;
		private Transform m_CurTask;
		private Image _proImg;
		private Transform m_CurTaskIcon;
		private Text m_CurTaskText;
		private Transform m_FinishEffect;
		private Text _score;
		private Transform _scoreTip;
		private Text _tip;

		/// <summary>
		/// Both flags must be true before LaunchTask advances; InitTask clears them for a new
		/// session.
		/// </summary>
		private bool m_HaveTask = false;
		private bool m_PetReached = false;
		/// <summary>
		/// Last pet state reported by ReachPetMission, kept even between tasks so FillCurTask can
		/// send it with each new task.
		/// </summary>
		private bool lastStateSpecial = false;
		private SpecialTrain lastStateST = SpecialTrain.LeftSide;
		private TRAIN_ATTR lastStateT = TRAIN_ATTR.HALL;
		/// <summary>
		/// True only while a task is waiting for the pet's action; ReachPetMission ignores matches
		/// outside this window.
		/// </summary>
		private bool _isWaitTaskResult;
		private int m_CurTaskIdx;
		private float _startAnsTime;
		private bool m_CurTaskDone;
		private bool _ansOverTime;
		private UI_TrainPetProxy _trainPetProxy;
		private UI_TrainPetProxy TTrainPetProxy
		{
			get
			{
				if(_trainPetProxy == null)
				{
					_trainPetProxy = (UI_TrainPetProxy)facade.GetProxy(UI_TrainPetCommand.NAME);
				}
				return _trainPetProxy;
			}
		}

		public UI_TrainPetTask()
		{
		}

		
		/// <summary>
		/// The panel starts hidden and is shown by the task response. The four event handlers
		/// registered here are removed again in GameOnDestroy.
		/// </summary>
		protected override void GameAwake()
		{
			_fx = transform.FindChild("fx");
			_scoreTip = transform.FindChild("ScoreTip");
			_scoreTip.gameObject.SetActive(false);
			_tip = transform.FindChild("Tip/Tip").GetComponent<Text>();
			_score = transform.FindChild("Score/score").GetComponent<Text>();
			m_CurTask = transform.FindChild("curTask");
			m_CurTaskIcon = m_CurTask.FindChild("Icon");
			m_CurTaskText = m_CurTask.FindChild("tex").GetComponent<Text>();
			_proImg = transform.FindChild("curTask/Img/Pro/Pro").GetComponent<Image>();
			m_CurTask.gameObject.SetActive(false);
			m_FinishEffect = transform.FindChild("finishEffect");
			m_FinishEffect.gameObject.SetActive(true);
			
			gameObject.SetActive(false);

			facade.AddEvent(Event_Enum.PetTrain_PetReached.ToString(), EventPetReached);
			facade.AddEvent(Event_Enum.PetTrain_ReachPetMission.ToString(), EventReachPetMission);
			facade.AddEvent(Event_Enum.PetTrain_TaskRsp.ToString(), EventTaskRsp);
			facade.AddEvent(Event_Enum.RaisePet_InitTrain.ToString(), EventInitTrain);
		}
		
		protected override void GameStart ()
		{
		}
		
		protected override void GameUpdate()
		{
		}

		protected override void GameOnDestroy()
		{
			facade.RemoveEvent(Event_Enum.PetTrain_PetReached.ToString(), EventPetReached);
			facade.RemoveEvent(Event_Enum.PetTrain_ReachPetMission.ToString(), EventReachPetMission);
			facade.RemoveEvent(Event_Enum.PetTrain_TaskRsp.ToString(), EventTaskRsp);
			facade.RemoveEvent(Event_Enum.RaisePet_InitTrain.ToString(), EventInitTrain);
		}

		private bool EventInitTrain(object[] args)
		{
			InitTask();
			return true;
		}

		private bool EventTaskRsp(object[] args)
		{
			gameObject.SetActive(true);
			m_CurTask.gameObject.SetActive(false);
			m_HaveTask = true;
			LaunchTask();
			return true;
		}

		private void InitTask()
		{
			GameGuiderMgr.m_LastAct = GameGuiderMgr.PetTrainJudgeAct.STAND;
			if(!GameGuiderMgr.m_InGuider)
			{
				if( GameProxy.m_PlayerInfo.playervo.lev <= 20)
				{
					GameGuiderMediator.TryDoGuider(-1, "20000");
				}
			}
			m_HaveTask = false;
			m_PetReached = false;
			DoTaskInit();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Stopping by name first means a repeated call restarts the half-second delay instead of
		/// running two finishes.
		/// </summary>
		private void FinishTrain()
		{
			StopCoroutine("IE_FinishTrain");
			StartCoroutine("IE_FinishTrain");
		}
		
		private IEnumerator IE_FinishTrain()
		{
			yield return new WaitForSeconds(0.5f);
			gameObject.SetActive(false);
			facade.DispatchEvent(new GameEvent(Event_Enum.PetTrain_FinishPetMission.ToString(), null));
		}

		private bool EventPetReached(object[] args)
		{
			m_PetReached = true;
			LaunchTask();
			return true;
		}

		/// <summary>
		/// args[0] says whether the state is special, and args[1] is then a SpecialTrain or a
		/// TRAIN_ATTR. A plain state equal to the current task finishes it. Any other state while
		/// waiting is sent to the guider arrow judge along with the current task.
		/// </summary>
		private bool EventReachPetMission(object[] args)
		{
			if(args == null || args.Length < 2)
			{
				return true;
			}
			lastStateSpecial = (bool)args[0];
			bool ifFullFsm = TTrainPetProxy.IsCurPetFullFsm();
			if(lastStateSpecial)
			{
				lastStateST = (SpecialTrain)args[1];
			}else{
				lastStateT = (TRAIN_ATTR)args[1];
			}
			if(!_isWaitTaskResult)
			{
				return true;
			}
			if(lastStateSpecial)
			{
				facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_PetTrainArrowJudge.ToString(), "10006", TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], true, lastStateST, ifFullFsm));
			}else if(lastStateT == TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx]) {
				FinishTask();
			}else{
				facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_PetTrainArrowJudge.ToString(), "10006", TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], false, lastStateT, ifFullFsm));
			}
			return true;
		}

		/// <summary>
		/// Index -1 makes the first LaunchTask land on task 0; the tip shows the full task count.
		/// </summary>
		private void DoTaskInit()
		{
			_score.text = "000000";
			m_CurTaskIdx = -1;
			_tip.text = string.Format("{0}", TTrainPetProxy.TaskCnt);
			_isWaitTaskResult = false;
		}
		
		/// <summary>
		/// With TaskCnt 10, indices 0 to 9 start DoOneTask and the tip counts down from 10 to 1;
		/// index 10 shows 0 and ends the training. Each DoOneTask calls this again when it
		/// finishes, so tasks chain one after another.
		/// </summary>
		private void LaunchTask()
		{
			if(!m_HaveTask || !m_PetReached) return;
			m_CurTaskIdx ++;
			if(m_CurTaskIdx < 0 || m_CurTaskIdx > TTrainPetProxy.TaskCnt) return;
			_tip.text = string.Format("{0}", TTrainPetProxy.TaskCnt - m_CurTaskIdx);
			if(m_CurTaskIdx == TTrainPetProxy.TaskCnt)
			{
				FinishTrain();
			}else{
				StartCoroutine("DoOneTask");
			}
		}

		private IEnumerator DoOneTask()
		{
			m_CurTask.gameObject.SetActive(false);
			
			Play321();
			yield return new WaitForSeconds(3f);
			
			FillCurTask();
			_isWaitTaskResult = true;
			_startAnsTime = Time.realtimeSinceStartup;
			
			m_CurTask.gameObject.SetActive(true);
			RollTaskImage();
			// Ends when FinishTask marks the task done or OniTweenComplete marks it timed out.
			yield return new WaitUntil(()=>{
				bool t = true;
				return m_CurTaskDone || _ansOverTime == t;
			});
			// Cleared before scoring so a late matching state cannot finish a task that has
			// already been judged.
			_isWaitTaskResult = false;

			FillAns();
			yield return new WaitForSeconds(2f);
			LaunchTask();
		}

		private void FinishTask()
		{
			if(_isWaitTaskResult)
			{
				m_CurTaskDone = true;
			}
		}

		private void BreakDoTask()
		{
			StopRollTaskImage();
			StopCoroutine("DoOneTask");
		}
		
		private void FillAns()
		{
			facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_HideDir.ToString(), "10006"));
			StopRollTaskImage();
			if(_ansOverTime)
			{
				EffectHelper.PlayFx(new EffectHelper.EffectData()
				{
					Bundle = Enum_Bundle.ui_bundle.ToString(),
					Prefab = "E_UI_TrainEffect_Miss",
					Time = 2f,
					Parent = m_FinishEffect
				});
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.miss, null);
			}else{
				string audioName = string.Empty;
				// Time left in the six-second window: answering after 2.5 s leaves 3.5 s for 300
				// points, after 3.5 s leaves 2.5 s for 200, and after 4.5 s leaves 1.5 s for 100.
				float remainTime = 6f - (Time.realtimeSinceStartup - _startAnsTime);
				int gainScore = 0;
				string effectPrefab = string.Empty;
				if(remainTime >= UI_TrainPetProxy.RemainPerfect)
				{
					gainScore = 300;
					effectPrefab = "E_UI_TrainEffect_Perfect";
					audioName = ConvertDataMgr.GetCardTypeAudioByType(235);
				}else if(remainTime >= UI_TrainPetProxy.RemainGreat)
				{
					gainScore = 200;
					effectPrefab = "E_UI_TrainEffect_Great";
					audioName = ConvertDataMgr.GetCardTypeAudioByType(233);
				}else{
					gainScore = 100;
					effectPrefab = "E_UI_TrainEffect_Good";
					audioName = ConvertDataMgr.GetCardTypeAudioByType(231);
				}
				
				if(!string.IsNullOrEmpty(audioName))
				{
                    UIHelper.GetAudioClipByName(audioName, (clip) =>
					{
						BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, clip, 1f, true);
					}, "audio_bundle");
				}
				
				EffectHelper.PlayFx(new EffectHelper.EffectData()
				{
					Bundle = Enum_Bundle.ui_bundle.ToString(),
					Prefab = effectPrefab,
					Time = 2f,
					Parent = m_FinishEffect
				});
				
				AddScore(gainScore);
			}
		}

		private void AddScore(int score)
		{
			// The counter rolls from the old total to the new one over two seconds as six
			// zero-padded digits, so 300 shows as 000300. The total is read before it is
			// increased.
			RollNumber.Get(_score.gameObject).DoRoll(TTrainPetProxy.TrainScore, TTrainPetProxy.TrainScore+score, 2f, iTween.EaseType.linear, false, "{0:D6}", 0, false, 3);
			TTrainPetProxy.TrainScore += score;
		}
		
		private void CreateScoreTip(int score)
		{
			var ct = UIHelper.CloneT<UI_TrainPetScoreTip>(transform, _scoreTip.gameObject, 1f);
			ct.InitData(new UI_TrainPetScoreTip.TrainPetScoreTipInitData()
			{
				num = score,
				time = 1f
			});
		}

		private void StopRollTaskImage()
		{
			iTween.Stop(gameObject);
		}

		private void RollTaskImage()
		{
			// Tweens 1000 down to 0 over TaskAnsTime. OniTweenUpdate maps a value of 500 to a
			// half-full bar, and OniTweenComplete flags a timeout if the task is not done.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1000, "to", 0, "easeType", iTween.EaseType.linear, "time", UI_TrainPetProxy.TaskAnsTime, "loopType", iTween.LoopType.none, "onupdate", "OniTweenUpdate", "oncomplete", "OniTweenComplete"));
		}

		private void OniTweenUpdate(int val)
		{
			_proImg.fillAmount = val / 1000f;
		}

		/// <summary>
		/// Sets the timeout only when the pet's action has not already finished the task, so a task
		/// done at the last moment still scores.
		/// </summary>
		private void OniTweenComplete()
		{
			if(!m_CurTaskDone)
			{
				_ansOverTime = true;
			}
			_proImg.fillAmount = 0f;
		}

		private void Play321()
		{
			EffectHelper.PlayFx(new EffectHelper.EffectData()
			{
				Bundle = Enum_Bundle.ui_bundle.ToString(),
				Prefab = "E_UI_TrainEffect_321",
				Time = 3f,
				Parent = _fx
			});
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.daojishi, null);
		}
		
		/// <summary>
		/// Resets the done and timeout flags before _isWaitTaskResult is set, so the wait in
		/// DoOneTask starts clean. The name, guider arrow and icon all come from the action at the
		/// current index.
		/// </summary>
		private void FillCurTask()
		{
			_ansOverTime = false;
			m_CurTaskDone = false;
			_proImg.fillAmount = 1f;
			m_CurTaskText.text = UI_TrainPetProxy.GetActionInfoByType(TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], UI_TrainPetProxy.ActionInfoType.CName);
			facade.DispatchEvent(new GameEvent(Event_Enum.GameGuider_PetTrainArrowJudge.ToString(), "10006", TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], lastStateSpecial, lastStateSpecial ? lastStateST : (object)lastStateT, TTrainPetProxy.IsCurPetFullFsm()));
			UGUItools.LoadAssetByAssetBundle<GameObject>(UI_TrainPetProxy.GetActionInfoByType(TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], UI_TrainPetProxy.ActionInfoType.Bundle),
			                                             UI_TrainPetProxy.GetActionInfoByType(TTrainPetProxy.m_TrainAttrs[m_CurTaskIdx], UI_TrainPetProxy.ActionInfoType.Prefab), (obj) => {
				UIHelper.CloneGo(m_CurTaskIcon, obj);
			});
		}
	}
}
