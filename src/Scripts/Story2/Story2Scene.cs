/*
 * Drives the Story2 cutscene. On awake it finds the car copies (Pets2) and standing copies (Pets1)
 * of the six pets, disables their animators, moves each onto its configured layer and subscribes
 * to story events. Story2_Start plays the intro through IE_WaitEnd, which on a fixed timeline
 * moves shadows from the car pets to the standing pets, removes the car and places the pets.
 * Story2_Skip jumps straight to that end state. Both end by dispatching UIStory2_ShowUI, and each
 * later selection drives the camera animator and random pet acts.
 */
using System.Collections;
using UnityEngine;


namespace melbeVo
{
	public class Story2Scene : SceneBasic
	{
		GameObject _space = null;
		Transform _story = null;
		Transform _pets1 = null;
		Transform _pets2 = null;
		Animator _animCar = null;
		Animator _animCamera = null;
		Story2Proxy _storyProxy = null;
		
		/// <summary>
		/// Six slots matched by index to _petConfig; loops with a fixed bound of 6 index _petConfig
		/// directly, so the list must hold at least six entries.
		/// </summary>
		Animator[] _animPet = new Animator[6];
		Animator[] _animTmpPet = new Animator[6];
		
		/// <summary>
		/// Filled by the Shadow.AddShadow callbacks and destroyed before each rebuild.
		/// </summary>
		Transform[] _petShadows = new Transform[6];

		protected override void GameAwake ()
		{
			_space = GameObject.FindGameObjectWithTag("Space");
			_story = _space.transform.FindChild("Story");
			_pets1 = _story.FindChild("Pets1");
			_pets2 = _story.FindChild("Pets2");
			_animCar = _pets2.GetComponent<Animator>();
			_animCar.enabled = false;
			_animCamera = _story.FindChild("Camera").GetComponent<Animator>();
			_animCamera.enabled = false;
			// Car copies sit at Pets2/car/p{posID+1}; for example posID 4 maps to car/p5.
			for (int i = 0; i < TStoryProxy._petConfig.Count; i++)
			{
				if (_pets2.FindChild(string.Format("car/p{0}", TStoryProxy._petConfig[i].posID + 1)).GetChild(0) != null)
				{
					_animTmpPet[i] = _pets2.FindChild(string.Format("car/p{0}", TStoryProxy._petConfig[i].posID + 1)).GetChild(0).GetComponent<Animator>();
					if (_animTmpPet[i] != null)
					{
						_animTmpPet[i].enabled = false;
						// An int-backed enum's GetHashCode returns its value, so this compares
						// layer numbers and re-layers only objects that differ.
						if (_animTmpPet[i].gameObject.layer != TStoryProxy._petConfig[i].layer.GetHashCode())
						{
							UIHelper.ChangeLayer(TStoryProxy._petConfig[i].layer.GetHashCode(), _animTmpPet[i].gameObject);
						}
					}
				}
			}
			
			for (int i = 0; i < TStoryProxy._petConfig.Count; i++)
			{
				// Standing copies are direct children p{posID+1} of Pets1.
				if (_pets1.FindChild(string.Format("p{0}", TStoryProxy._petConfig[i].posID + 1)).GetChild(0) != null)
				{
					_animPet[i] = _pets1.FindChild(string.Format("p{0}", TStoryProxy._petConfig[i].posID + 1)).GetChild(0).GetComponent<Animator>();
					if (_animPet[i] != null)
					{
						_animPet[i].enabled = false;
						if (_animPet[i].gameObject.layer != TStoryProxy._petConfig[i].layer.GetHashCode())
						{
							UIHelper.ChangeLayer(TStoryProxy._petConfig[i].layer.GetHashCode(), _animPet[i].gameObject);
						}
					}
				}
			}

			facade.AddEvent(Event_Enum.Story2_Start.ToString(), EventStart);
			facade.AddEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);
			facade.AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
			facade.AddEvent(Event_Enum.Story2_Skip.ToString(), Story2_Skip);

			UI_Story2Mediator.DoRegister();

			TranslateStaticLabel();
		}

		protected override void GameStart ()
		{
			base.GameStart ();
		}

		protected override void GameUpdate ()
		{
			base.GameUpdate ();
		}

		protected override void GameOnDestroy ()
		{
			// Mirrors the four subscriptions in GameAwake; a new AddEvent needs a matching removal
			// here.
			facade.RemoveEvent(Event_Enum.Story2_Start.ToString(), EventStart);
			facade.RemoveEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);
			facade.RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
			facade.RemoveEvent(Event_Enum.Story2_Skip.ToString(), Story2_Skip);
		}

		/// <summary>
		/// Restarts the background music with ResMgr.loginSceneMusic once the loading screen is
		/// hidden.
		/// </summary>
		private bool HideABloading(object[] args)
		{
			BackGroundMusic.instance.StopBgSound();
			BackGroundMusic.instance.PlayBgSound(ResMgr.loginSceneMusic, true, 0.3f);
			return true;
		}

		bool EventSelectOne(object[] args)
		{
			// Camera ActID first takes posID+1 (1 to 6), then IE_DelayShow raises it to posID+7
			// half a second later; posID 2 gives 3, then 9.
			int _idx = TStoryProxy._petConfig[TStoryProxy._curPetIdx].posID + 1;
			if (!_animCamera.enabled)
			{
				_animCamera.enabled = true;
			}
			_animCamera.SetInteger("ActID", _idx);
			// Restarting both coroutines cancels the pending camera step and the act loop left
			// over from the previous selection.
			StopCoroutine("IE_DelayShow");
			StartCoroutine("IE_DelayShow");
			StopCoroutine("IE_RandomAct");
			StartCoroutine("IE_RandomAct");
			return true;
		}
		
		private IEnumerator IE_DelayShow()
		{
			yield return new WaitForSeconds(0.5f);
			int _idx = TStoryProxy._petConfig[TStoryProxy._curPetIdx].posID + 1;
			_idx += 6;
			_animCamera.SetInteger("ActID", _idx);
		}

		bool EventStart(object[] args)
		{
			if(_animCamera != null)
			{
				_animCamera.enabled = true;
			}
			if(_animCar != null)
			{
				_animCar.enabled = true;
			}
			// Standing pets get id 0 and car pets id 1, so both sets animate during the intro.
			for (int i = 0; i < 6; i++)
			{
				if (_animPet[i] != null)
				{
					_animPet[i].enabled = true;
					_animPet[i].SetInteger("id", 0);
				}
				if (_animTmpPet[i] != null)
				{
					_animTmpPet[i].enabled = true;
					_animTmpPet[i].SetInteger("id", 1);
				}
			}
			StopCoroutine("IE_WaitEnd");
			StartCoroutine("IE_WaitEnd");
			return true;
		}

		bool Story2_Skip(object[] args)
		{
			StopCoroutine("IE_Skip");
			StartCoroutine("IE_Skip");
			return true;
		}

		/// <summary>
		/// Stops the intro timeline, hides the car, rebuilds shadows on the standing pets and
		/// places them, then starts any standing animator still disabled, one frame between steps.
		/// </summary>
		IEnumerator IE_Skip()
		{
			int i = 0;
			StopCoroutine("IE_WaitEnd");
			_pets2.gameObject.SetActive(false);
			yield return new WaitForEndOfFrame();
			StopCoroutine("IE_ShadowForPet");
			StartCoroutine("IE_ShadowForPet");
			Pet2SelectPos();
			yield return new WaitForEndOfFrame();
			for (i = 0; i < 6; i++)
			{
				// Pets already enabled by Story2_Start keep their current state; only untouched
				// ones get id 2.
				if (_animPet[i] != null && !_animPet[i].enabled)
				{
					_animPet[i].enabled = true;
					_animPet[i].SetInteger("id", 2);
				}
			}
			yield return new WaitForEndOfFrame();
			facade.DispatchEvent(new GameEvent(Event_Enum.UIStory2_ShowUI.ToString(), null));
			yield break;
		}
		
		IEnumerator IE_WaitEnd()
		{
			yield return new WaitForEndOfFrame();
			int i = 0;
			// _passTime holds scheduled seconds since the first wait, so each step waits target
			// minus elapsed: 8, then 6.2 to reach 14.2, then 0 (skipped), then 0.8 to reach 15,
			// then 2 to reach 17. Frame waits and the shadow coroutine add time on top.
			float _passTime = 0f;
			float _needTime = 0f;
			_needTime = 8;
			_needTime -= _passTime;
			_passTime += _needTime;
			yield return new WaitForSeconds(_needTime);

			for (i = 0; i < 6; i++)
			{
				// Destroys old shadows one per frame and clears every slot before rebuilding.
				if (_petShadows[i] != null && _petShadows[i].gameObject != null)
				{
					Destroy(_petShadows[i].gameObject);
					yield return new WaitForEndOfFrame();
				}
				_petShadows[i] = null;
			}
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			for (i = 0; i < 6; i++)
			{
				// UIPet pets get no shadow; the others get a camera shadow that renders only their
				// own layer, hosted on the car copy, with the configured delay.
				if (TStoryProxy._petConfig[i].layer != Enum_Layer.UIPet)
				{
					var idx = i;
					Shadow.ShadowData _data = new Shadow.ShadowData();
					_data.host = _animTmpPet[idx].gameObject;
					_data.index = TStoryProxy._petConfig[idx].shadowIdx;
					_data.refreshPos = true;
					_data.refreshY = true;
					_data.shadowLayer = Enum_Layer.Default;
					_data.cameraCullingMask = UIHelper.MakeLayerMask(new int[] { TStoryProxy._petConfig[idx].layer.GetHashCode() }, false);
					_data.type = Shadow.ShadowType.Camera;
					_data.delayTime = TStoryProxy._petConfig[idx].shadowDelay;
					_data.delayShow = TStoryProxy._petConfig[idx].shadowDelay > 0f;
					// idx is a per-iteration copy, so each callback fills its own slot.
					Shadow.AddShadow(_data, x => { _petShadows[idx] = x.transform; });
				}
			}

			_needTime = 14.2f;
			_needTime -= _passTime;
			_passTime += _needTime;
			yield return new WaitForSeconds(_needTime);
			Destroy(_pets2.gameObject);
			_needTime = 14.2f;
			_needTime -= _passTime;
			_passTime += _needTime;

			if (_needTime > 0f)
			{
				yield return new WaitForSeconds(_needTime);
			}
			StopCoroutine("IE_ShadowForPet");
			// Waits for the shadow rebuild on the standing pets to finish before placing them.
			yield return StartCoroutine("IE_ShadowForPet");
			_needTime = 15f;
			_needTime -= _passTime;
			_passTime += _needTime;
			yield return new WaitForSeconds(_needTime);;
			Pet2SelectPos();
			
			// Following the timeline above, _passTime is 15 here, so this waits 2 s to reach 17.
			if ((17f - _passTime) > 0f)
			{
				yield return new WaitForSeconds(17f - _passTime);
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
			
			
			facade.DispatchEvent(new GameEvent(Event_Enum.UIStory2_ShowUI.ToString(), null));
		}

		/// <summary>
		/// Same rebuild as in IE_WaitEnd, but hosted on the standing pets and without setting
		/// delayTime or delayShow.
		/// </summary>
		IEnumerator IE_ShadowForPet()
		{
			for (int i = 0; i < 6; i++)
			{
				if (_petShadows[i] != null && _petShadows[i].gameObject != null)
				{
					Destroy(_petShadows[i].gameObject);
					yield return new WaitForEndOfFrame();
				}
				_petShadows[i] = null;
			}
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			for (int i = 0; i < 6; i++)
			{
				if (TStoryProxy._petConfig[i].layer != Enum_Layer.UIPet)
				{
					var idx = i;
					Shadow.ShadowData _data = new Shadow.ShadowData();
					_data.host = _animPet[idx].gameObject;
					_data.index = TStoryProxy._petConfig[idx].shadowIdx;
					_data.refreshPos = true;
					_data.refreshY = true;
					_data.shadowLayer = Enum_Layer.Default;
					_data.cameraCullingMask = UIHelper.MakeLayerMask(new int[] { TStoryProxy._petConfig[idx].layer.GetHashCode() }, false);
					_data.type = Shadow.ShadowType.Camera;
					Shadow.AddShadow(_data, x => { _petShadows[idx] = x.transform; });
				}
			}
		}

		/// <summary>
		/// Moves each standing pet to its configured world position, rotation and scale.
		/// </summary>
		void Pet2SelectPos()
		{
			for (int i = 0; i < 6; i++)
			{
				if (_animPet[i] != null)
				{
					_animPet[i].transform.position = TStoryProxy._petConfig[i].pos;
					_animPet[i].transform.eulerAngles = TStoryProxy._petConfig[i].rot;
					_animPet[i].transform.localScale = TStoryProxy._petConfig[i].scale;
				}
			}
		}
		
		/// <summary>
		/// Fetched from the facade on first use and cached.
		/// </summary>
		Story2Proxy TStoryProxy
		{
			get
			{
				if (_storyProxy == null)
				{
					_storyProxy = facade.GetProxy(Story2Command.NAME) as Story2Proxy;
				}
				return _storyProxy;
			}
		}

		/// <summary>
		/// The first act plays 1 s after selection and always uses s1; later acts follow every 5 to
		/// 10 s until the coroutine is stopped.
		/// </summary>
		IEnumerator IE_RandomAct()
		{
			yield return new WaitForSeconds(1f);
			PlayOneAct(true);
			while (true)
			{
				yield return new WaitForSeconds(Random.Range(5f, 10f));
				PlayOneAct();
			}
		}

		void PlayOneAct(bool forceFirst = false)
		{
			// Int Random.Range(0, 2) returns 0 or 1, so an unforced act picks s1 or s2 with equal
			// odds.
			bool _firstAct = (forceFirst || Random.Range(0, 2) == 0) ? true : false;
			if (_firstAct)
			{
				_animPet[TStoryProxy._curPetIdx].SetTrigger("s1");
				// The clip may still be null if its bundle load has not finished; the trigger
				// fires anyway.
				if (TStoryProxy._petConfig[TStoryProxy._curPetIdx].clip1 != null)
				{
					BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, TStoryProxy._petConfig[TStoryProxy._curPetIdx].clip1);
				}
			}
			else
			{
				_animPet[TStoryProxy._curPetIdx].SetTrigger("s2");
				if (TStoryProxy._petConfig[TStoryProxy._curPetIdx].clip2 != null)
				{
					BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, TStoryProxy._petConfig[TStoryProxy._curPetIdx].clip2);
				}
			}
		}
		
		#region 更改静态文字
		void TranslateStaticLabel()
		{
		}
		#endregion
	}
}
