/*
 * Sets up the home yard scene. GameAwake finds the Space object, creates a hidden pet camera and
 * subscribes handlers to facade events, and GameOnDestroy removes those same handlers. GameStart
 * resets several global flags, loads the theme and the scene points, and drives the weather
 * change. It then either sends the sick-status request or calls EventHomeDataReady directly.
 * EventHomeDataReady places a temporary pet clone and asks CommonDataMgr to create the real yard
 * pet; when Home_YardPetCreated arrives, the clone is destroyed and the home UI is loaded once.
 * Show/hide requests for home UI nodes are queued until UI_Home reports its nodes are ready.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using melbeVo.Utils;
using proto;

namespace melbeVo
{
    public class HomeScene : SceneBasic
    {
        /// <summary>
        /// Parent for the cloned theme prefab, looked up lazily under Space at "Scene/Theme" the
        /// first time LoadTheme runs.
        /// </summary>
        Transform _themePoint;
        /// <summary>
        /// The "Pets" child of Space, found in EventHomeDataReady; it parents the real yard pet and
        /// is passed to UIHelper.CloneGo for the temporary pet, so it must be set before
        /// LoadYardPet or CreateTempPet run.
        /// </summary>
        Transform petObjsCon;
        private GameObject _space;
        private GameObject petCamera;
        /// <summary>
        /// Camera component of the pet camera, exposed statically; it stays null if the prefab
        /// failed to load.
        /// </summary>
        public static Camera PetCameraScript;
        public static bool IsPetSick;
        public static long SickTime=0;

        //临时野生萌宠真实的挂点位置信息
        bool petUsePlanPos;
        /// <summary>
        /// Position and rotation chosen by StorePetPos; when petUsePlanPos is set by CreateTempPet,
        /// the next LoadYardPet reuses them once so the real pet appears where the temporary one
        /// stood.
        /// </summary>
        Vector3 petPlanPos;
        Vector3 petPlanRot;

        /// <summary>
        /// Temporary pet shown until the real pet exists; the flags below feed TryShowCamera.
        /// </summary>
        GameObject tempPetGo;
        bool tempPetGoIsOK;
        bool themeIsOK;

        bool realPetGoIsOK;
        
        /// <summary>
        /// True from the moment home UI loading starts until the scene is destroyed.
        /// </summary>
        public static bool HomeSceneInitial = false;

        /// <summary>
        /// Guards LoadHomeUI so the home UI command runs at most once per scene instance, even if
        /// the yard pet is recreated.
        /// </summary>
        bool _uiHomeIsLoad;
        /// <summary>
        /// One show/hide request for a home UI node group; delay is only read by the delayed
        /// coroutine, and queued entries leave it at zero.
        /// </summary>
        public struct ShowOrHideUIHomeData
        {
            public UI_HomeNodeAni.NodeAniShowType type;
            public bool isShow;
            public float delay;
        }
        /// <summary>
        /// Requests that arrived before UI_Home._homeNodeInited was true, replayed in arrival order
        /// by EventSendStoreBtnCmd.
        /// </summary>
        List<ShowOrHideUIHomeData> _cmdListBeforeInited = new List<ShowOrHideUIHomeData>();

        /// <summary>
        /// Replays every queued show/hide request through DoShowOrHideUIHome and then empties the
        /// queue.
        /// </summary>
        private bool EventSendStoreBtnCmd(object[] args)
        {
            if (_cmdListBeforeInited != null && _cmdListBeforeInited.Count > 0)
            {
                foreach (ShowOrHideUIHomeData d in _cmdListBeforeInited)
                {
                    DoShowOrHideUIHome(d.type, d.isShow);
                }
            }
            _cmdListBeforeInited.Clear();
            return true;
        }


        /// <summary>
        /// Expects args[0] as a boxed int (cast to the node type), args[1] as a boxed bool and
        /// optionally args[2] as a boxed float; a boxed double in args[2] would throw
        /// InvalidCastException. For example, (type, true, 0.5f) waits half a second, while a
        /// missing, zero or negative delay acts at once.
        /// </summary>
        private bool EventShowOrHideUIHomeDelay(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return true;
            }
            UI_HomeNodeAni.NodeAniShowType type = (UI_HomeNodeAni.NodeAniShowType)((int)args[0]);
            bool isShow = (bool)args[1];
            float delay = -1;
            if(args.Length >2)
            {
                delay = (float)args[2];
            
            }
            if (delay > 0)
            {
                // Started by method name, which lets the single struct argument be passed as an
                // object.
                StartCoroutine("IE_ShowOrHideUIHomeDelay", new ShowOrHideUIHomeData{type = type, isShow = isShow, delay = delay});
            }
            else
            {
                DoShowOrHideUIHome(type, isShow);
            }
            return true;
        }

        IEnumerator IE_ShowOrHideUIHomeDelay(ShowOrHideUIHomeData data)
        {
            yield return new WaitForSeconds(data.delay);
            DoShowOrHideUIHome(data.type, data.isShow);
        }

        private void DoShowOrHideUIHome(UI_HomeNodeAni.NodeAniShowType type, bool isShow)
        {
            // Until the home nodes are initialised the request is stored without its delay and
            // applied when the queue is replayed.
            if (!UI_Home._homeNodeInited)
            {
                _cmdListBeforeInited.Add(new ShowOrHideUIHomeData { type = type, isShow = isShow });
                return ;
            }
            facade.DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ShowOrHideBtn.ToString(), type, isShow));

        }

        /// <summary>
        /// Every handler added here is removed in GameOnDestroy, so the two lists must be kept in
        /// step.
        /// </summary>
        protected override void GameAwake()
        {
            _space = GameObject.FindGameObjectWithTag("Space");
            petCamera = UGUItools.CreateCompByPrefab("Prefabs/Camera/PetCamera");
            if (petCamera != null)
            {
                petCamera.name = "PetCamera";
                PetCameraScript = petCamera.GetComponent<Camera>();
                // Kept inactive until TryShowCamera sees either the real pet or both the temporary
                // pet and the theme ready.
                petCamera.SetActive(false);
            }

            facade.AddEvent(Event_Enum.Pet_SwitchPet.ToString(), EventSwitchPet);
            facade.AddEvent(Event_Enum.Home_ShowOrHideYardSpace.ToString(), EventShowOrHideYardSpace);          
            facade.AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshHomeInfo);
            facade.AddEvent(Event_Enum.Home_HomeDataReady.ToString(), EventHomeDataReady);
            facade.AddEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), EventShowOrHideUIHomeDelay);
            facade.AddEvent(Event_Enum.UIHome_SendStoreBtnCmd.ToString(), EventSendStoreBtnCmd);

            facade.AddEvent(Event_Enum.Home_YardPetCreated.ToString(), EventDogCreated);
            facade.AddEvent(Event_Enum.Home_PlayAudio.ToString(), EventPlayAudio);
            facade.AddEvent(Event_Enum.Home_TryPlayAudioZhong.ToString(), EventTryPlayAudioZhong);            

            _uiHomeIsLoad = false;
        }

       

        protected override void GameStart()
        {            
            base.GameStart();
            HomeSceneStartPre();
            new WeatherSystem("WeatherSystem");
        }

        private void HomeSceneStartPre()
        {

            PetProxy.IsShowYardPet = true;
            UI_CollectActProxy.IsInCollectAct = false;
            UI_LevUpProxy.m_IsLevUping = false;
            UI_DoRaiseProxy.IsInFeeding = false;

            // A pending level-up clears the guide flag, so the level-up path is not blocked by a
            // stale guide state.
            if (UI_LevUpMediator.IsLevUpDirty() && GameGuiderMgr.m_InGuider)
            {
                GameGuiderMgr.m_InGuider = false;
            }

            LoadTheme();
            // Prepares the scene points before the data-ready path below, whose StorePetPos may
            // pick a random path point from the proxy's ScenePointsMgr.
            THomeProxy.InitScenePoints();

            // A pending weather change switches day/night immediately and dispatches the weather
            // change two seconds later through a named timer; otherwise only the day/night
            // callback is invoked, if one is set.
            if (HomeProxy.needChangeWeather)
            {
                HomeProxy.needChangeWeather = false;
                facade.DispatchEvent(new GameEvent(Event_Enum.Change_DayNight.ToString()));

                TimerMgr.Register("delayToShowRain", 2f, delegate()
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Change_Weather.ToString()));
                });
            }
            else
            {
                if (WeatherSystem.changeDayNight != null)
                {
                    WeatherSystem.changeDayNight();
                }
            }
          
            //加载生病UI
            if (HomeProxy.IsFunctionOpen("Friend", false))
            {
                // The sick query is only sent outside the guide and level-up flows; in every other
                // case the pet is treated as healthy and the home data path runs synchronously
                // here.
                if (!GameGuiderMediator.IsDirtyOrInGuider() &&
                    !GameGuiderMgr.m_InGuider &&
                    !UI_LevUpMediator.IsLevUpDirty())
                {
                    new C2S_SNS_HOME_HEI_QUERY_SICK_REQ().execute();
                }
                else
                {
                    IsPetSick = false;
                    this.EventHomeDataReady(null);
                }
            }
            else
            {
                IsPetSick = false;
                this.EventHomeDataReady(null);
            }
        }

        /// <summary>
        /// Defers the actual work to a coroutine so the UI command starts at the end of the frame.
        /// </summary>
        void LoadHomeUI()
        {
            if (_uiHomeIsLoad)
            {
                return;
            }
            _uiHomeIsLoad = true;
            StartCoroutine(IE_LoadHomeUI());
        }

        protected override void GameUpdate()
        {

        }
                            
        /// <summary>
        /// Editor context-menu action that logs the current guide, level-up and pet-show flags in
        /// one warning.
        /// </summary>
        [ContextMenu("CheckLevGuiderInfo")]
        void LevGuiderInfo()
        {
            string content = string.Empty;
            content += string.Format("IsLevUpDirty:{0}\n", UI_LevUpMediator.IsLevUpDirty());
            content += string.Format("m_PlayerLevUpDirty:{0}\n", UI_LevUpProxy.m_PlayerLevUpDirty);
            content += string.Format("m_PetLevUpDirty:{0}\n", UI_LevUpProxy.m_PetLevUpDirty);
            content += string.Format("m_InGuider:{0}\n", GameGuiderMgr.m_InGuider);
            content += string.Format("GameGuiderDirty:{0}\n", GameGuiderProxy.GameGuiderDirty);
            content += string.Format("NextGuiderPlayerLev:{0}\n", GameGuiderProxy.NextGuiderLev);
            content += string.Format("NextGuiderID:{0}\n", GameGuiderProxy.NextGuiderID);
            content += string.Format("IsInFeeding:{0}\n", UI_DoRaiseProxy.IsInFeeding);
            content += string.Format("IsInCollectAct:{0}\n", UI_CollectActProxy.IsInCollectAct);
            content += string.Format("m_IsWorking:{0}\n", UI_LevUpProxy.m_IsLevUping);
            content += string.Format("IsShowYardPet:{0}\n", PetProxy.IsShowYardPet);
            content += string.Format("IsReadyToPlayHomeShow:{0}\n", PetProxy.IsReadyToPlayHomeShow);
            Debug.LogWarning(content);
        }

        /// <summary>
        /// Resets the static flags for the next scene, removes the same handlers GameAwake added,
        /// and removes the commands registered for the yard pet and the home, recharge and pet-info
        /// UIs.
        /// </summary>
        protected override void GameOnDestroy()
        {
            HomeSceneInitial = false;

            PetProxy.IsReadyToPlayHomeShow = false;

            facade.RemoveEvent(Event_Enum.Pet_SwitchPet.ToString(), EventSwitchPet);
            facade.RemoveEvent(Event_Enum.Home_ShowOrHideYardSpace.ToString(), EventShowOrHideYardSpace);                   
            facade.RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), HideABloading);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshHomeInfo);
            facade.RemoveEvent(Event_Enum.Home_HomeDataReady.ToString(), EventHomeDataReady);
            facade.RemoveEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), EventShowOrHideUIHomeDelay);
            facade.RemoveEvent(Event_Enum.UIHome_SendStoreBtnCmd.ToString(), EventSendStoreBtnCmd);

            facade.RemoveEvent(Event_Enum.Home_YardPetCreated.ToString(),EventDogCreated);
            facade.RemoveEvent(Event_Enum.Home_PlayAudio.ToString(), EventPlayAudio);
            facade.RemoveEvent(Event_Enum.Home_TryPlayAudioZhong.ToString(), EventTryPlayAudioZhong);
            
            facade.RemoveCmd(CMD_Enum.YardPet.ToString());
            facade.RemoveCmd(UI_HomeCommand.NAME);
            facade.RemoveCmd(UI_RechargeCommand.NAME);
            facade.RemoveCmd(UI_PetInfoCommand.NAME);

        }

        /// <summary>
        /// HomeSceneInitial is set before the wait, so it is already true while the home command is
        /// still pending.
        /// </summary>
        IEnumerator IE_LoadHomeUI()
        {
            HomeSceneInitial = true;
            yield return new WaitForEndOfFrame();
            facade.RegisterCmd(typeof(UI_HomeCommand), UI_HomeCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_HomeCommand.NAME));
        }

        private HomeProxy homeProxy;
        /// <summary>
        /// Resolves the home proxy from the facade on first use and caches it for the rest of the
        /// scene.
        /// </summary>
        private HomeProxy THomeProxy
        {
            get
            {
                if (homeProxy == null)
                    homeProxy = (HomeProxy)facade.GetProxy(HomeCommand.NAME);
                return homeProxy;
            }
        }

        /// <summary>
        /// Chimes only when server time is within the first ten seconds of an hour; any running
        /// chime coroutine is stopped first so two sequences never overlap.
        /// </summary>
        private bool EventTryPlayAudioZhong(object[] args)
        {
            DateTime dt = GameProxy.ServerTime;
            if (dt.Minute == 0 && dt.Second < 10)
            {
                StopCoroutine("IE_PlayAudioZhong");
                StartCoroutine("IE_PlayAudioZhong", dt.Hour);
            }

            return true;
        }

        /// <summary>
        /// Converts the 24-hour value to a 1–12 count and plays one chime per hour, waiting 1.968
        /// seconds between chimes but not after the last. For example, hour 15 gives 3 chimes and
        /// hour 0 gives 12; the outer loop runs only once because of the break.
        /// </summary>
        IEnumerator IE_PlayAudioZhong(int h)
        {
            while (true)
            {
                if (h > 12)
                {
                    h -= 12;
                }
                else if (h == 0)
                {
                    h = 12;
                }

                if (h < 0)
                {
                    h = 1;
                }

                while (h > 0)
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.zhong);
                    h--;
                    if (h > 0)
                    {
                        yield return new WaitForSeconds(1.968f);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// args[0] is a boxed int audio ID and the optional args[1] a boxed float volume (default
        /// 1). Only HitAnimal and KillAnimal play a clip, loaded by name from "audio_bundle" and
        /// played on the GameApp object; any other ID is ignored.
        /// </summary>
        private bool EventPlayAudio(object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return true;
            }

            PetEnum.AudioID id =(PetEnum.AudioID)( int)args[0];
            float vol = 1f;
            if (args.Length > 1)
            {
                vol = (float)args[1];
            }

            switch (id)
            {
                case PetEnum.AudioID.HitAnimal:
                    {
                        UIHelper.GetAudioClipByName("Hit", x =>
                        {
                            BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, x, vol);
                        }, "audio_bundle");
                        break;
                    }
                case PetEnum.AudioID.KillAnimal:
                    {
                        UIHelper.GetAudioClipByName("Click_animal", x =>
                        {
                            BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, x, vol);
                        }, "audio_bundle");
                        break;
                    }
            }

            return true;
        }

        /// <summary>
        /// Raised once the real yard pet exists; the temporary clone is dropped, the camera check
        /// is rerun and the home UI loads if it has not already.
        /// </summary>
        private bool EventDogCreated(object[] args)
        {
            if (tempPetGo != null)
            {
                UnityEngine.Object.Destroy(tempPetGo);
                tempPetGo = null;
            }

            realPetGoIsOK = true;

            TryShowCamera();
            LoadHomeUI();

            return true;
        }

        /// <summary>
        /// Restarts the home background music when the loading screen hides, and after a battle
        /// clears both the return flag and the stored battle music.
        /// </summary>
        private bool HideABloading(object[] args)
        {
            BackGroundMusic.instance.StopBgSound();
            BackGroundMusic.instance.PlayBgSound(ResMgr.homeBGMusic, true);

           
            if (GameProxy.isBackFromBattle)
            {
                GameProxy.isBackFromBattle = false;
                ResMgr.battleBGMusic = null;
            }
            return true;
        }


        /// <summary>
        /// Chooses the pet's spawn pose in priority order: the sick spawn point, then the born
        /// point during the guide or a pending pet show, then the stored last pose, and otherwise a
        /// random path point. The random case needs at least one path point, because
        /// Random.Range(0, 0) returns 0 and indexing an empty list throws.
        /// </summary>
        private void StorePetPos()
        {
            if (IsPetSick)
            {
                petPlanPos = PetEnum.m_YardPetSickBornPos;
                petPlanRot = PetEnum.m_YardPetBornRot;
            }
            //引导结束后的萌宠直接出现在第一个坐标点
            else if (GameGuiderMediator.IsDirtyOrInGuider() ||
                PetProxy.IsReadyToPlayHomeShow || Story2Proxy.ReadyRegisterPetShow)
            {
                petPlanPos = PetEnum.m_YardPetBornPos;
                petPlanRot = PetEnum.m_YardPetBornRot;
            }
            else if (PetEnum.BornToLastPos)
            {
                petPlanPos = PetEnum.BornLastPos;
                petPlanRot = PetEnum.BornLastRot;
            }
            else
            {
                ScenePointsMgr mgr = THomeProxy.GetScenePointsMgr;
                petPlanPos = mgr.PathPointList[UnityEngine.Random.Range(0, mgr.PathPointList.Count)].position;
                // The height is flattened so the pet spawns on the ground plane.
                petPlanPos.y = 0;
                petPlanRot = PetEnum.m_YardPetBornRot;
                // The integer overload returns a whole-degree yaw from 0 to 359.
                petPlanRot.y = UnityEngine.Random.Range(0, 360);
            }

            // The last-pose option is one-shot: it is cleared after every choice, whichever branch
            // ran.
            PetEnum.BornToLastPos = false;
        }

        private void TryShowCamera()
        {
            // The real pet alone is enough; otherwise both the temporary pet and the theme must be
            // ready.
            if (realPetGoIsOK || (tempPetGoIsOK && themeIsOK))
            {
                if (petCamera != null && !petCamera.activeSelf)
                {
                    petCamera.SetActive(true);
                }
            }
        }

        private void CreateTempPet()
        {
            // Marks the chosen pose for reuse so the following LoadYardPet places the real pet at
            // the same spot instead of picking again.
            petUsePlanPos = true;
            StorePetPos();

            tempPetGo = UIHelper.CloneGo(petObjsCon, null, 1f, false, false, true);
            tempPetGo.name = "tempPetGo";
            tempPetGo.transform.position = petPlanPos;
            tempPetGo.transform.eulerAngles = petPlanRot;
            tempPetGo.tag = "Player";
            tempPetGoIsOK = true;
            TryShowCamera();
        }

        //当家园数据准备好了之后首先调用这个函数
        private bool EventHomeDataReady(object[] args)
        {
            // Without Space nothing is created, so neither pet appears and the camera stays hidden
            // unless the theme and a temporary pet are both ready.
            if (_space != null)
            {
                // Adds a BoxCollider to the floor if it has none.
                var floorT = _space.transform.FindChild("Landscape/YardSceneCollider/floor");
                if (floorT != null)
                    if (floorT.GetComponent<BoxCollider>() == null)
                        floorT.gameObject.AddComponent<BoxCollider>();

                petObjsCon = this._space.transform.FindChild("Pets");

                petObjsCon.transform.localPosition = Vector3.back * 2f;

                //注册宠物展示界面，引导时不需要注册
                if (Story2Proxy.ReadyRegisterPetShow)
                {
                    CommonDataMgr.ShowGetPet(new UI_GetPet.GetPetInitData
                    {
                        petID = GameProxy.m_PlayerInfo.GetCurPet().id,
                        skipCloseMask = true
                    });
                }

                // The temporary pet must be created first, because it stores the pose and sets the
                // flag that the real pet load below consumes.
                CreateTempPet();

                EventSwitchPet(null);
            }          
            
            return true;
        }

        /// <summary>
        /// Also runs when the player switches pets; a fresh pose is then chosen, since the reuse
        /// flag was already consumed.
        /// </summary>
        private bool EventSwitchPet(object[] args)
        {
            LoadYardPet();

            return true;
        }

        /// <summary>
        /// Expects exactly one argument, a list of player-info changes; only a theme change is
        /// handled, which announces the change and loads the new theme.
        /// </summary>
        private bool EventRefreshHomeInfo(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            List<Enum_PlayerInfoChange> enumList = (List<Enum_PlayerInfoChange>)args[0];
            if (enumList == null || enumList.Count <= 0)
            {
                return true;
            }

            foreach (Enum_PlayerInfoChange enum1 in enumList)
            {
                switch (enum1)
                {
                    case Enum_PlayerInfoChange.ChangeTheme:
                        {
                            facade.DispatchEvent(new GameEvent(Event_Enum.Home_ThemeChange.ToString()));
                            LoadTheme();
                            break;
                        }
                }
            }
            return true;
        }

        /// <summary>
        /// Expects a single boxed bool and activates or deactivates the whole Space object.
        /// </summary>
        private bool EventShowOrHideYardSpace(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            bool show = (bool)args[0];
            if (_space != null)
            {
                _space.gameObject.SetActive(show);
            }
            return true;
        }

        /// <summary>
        /// Builds the creation parameters for the current pet, using its bundle and prefab from the
        /// database entry, and hands them to CommonDataMgr.CreateDog. Completion is reported
        /// through the Home_YardPetCreated event.
        /// </summary>
        private void LoadYardPet()
        {
            StructPet par = new StructPet();
            par.parent = petObjsCon.gameObject;
            par.isCheckCharacterCtr = true;
            par.isLocalPos = false;
            par.isLocalRotate = false;
            // Reuses the pose stored by CreateTempPet once; every later call picks a new pose.
            if (petUsePlanPos)
            {
                petUsePlanPos = false;
            }
            else
            {
                StorePetPos();
            }
            par.pos = petPlanPos;
            par.rotate = petPlanRot;
            par.mediatorName = CMD_Enum.YardPet.ToString();
            PetVO vo = DataBase.GetData<PetVO>(GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
            par.bundle = vo.bundle;
            par.prefab = vo.prefab;
            // The prefab is scaled to one hundredth of its size.
            par.scale = Vector3.one * 0.01f;
            par.petLayer = Enum_Layer.pet1;
            par.createPar = new FriendPet.FriendPetCreateData()
            {
                petID = GameProxy.m_PlayerInfo.GetCurPet().id,
                petLayer = Enum_Layer.pet1,
                fsmPetData = PetEnum.PetType.HomePet
            };
            par.shadowType = Shadow.ShadowType.Camera;
            par.shadowIndex = 0;
            par.shadowRefreshPos = true;
            par.shadowRefreshPosY = true;
            par.shadowLayer = Enum_Layer.Default;

            par.poseType = ClothMgr.PoseType.LikeAnimal;
            par.clothIDs = CommonDataMgr.GetFollowPetWearCloth().ToArray();
            CommonDataMgr.CreateDog(par);
        }

        /// <summary>
        /// Loads the theme prefab for the player's current theme id asynchronously. If no database
        /// entry exists, nothing loads and themeIsOK stays false, so the camera then waits for the
        /// real pet.
        /// </summary>
        private void LoadTheme()
        {
            if (_themePoint == null)
            {
                _themePoint = this._space.transform.FindChild("Scene/Theme");
            }
         
            HomeThemeVO vo = DataBase.GetData<HomeThemeVO>(GameProxy.m_PlayerInfo.Theme.ToString());
            if (vo != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab, obj =>
                {
                    var go = UIHelper.CloneGo(_themePoint, obj, 1f, true, true, true);
                    melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(go);
                    // Theme_Updated is dispatched two seconds after the theme is cloned, through a
                    // named timer.
                    TimerMgr.Register("delayToShowWeatherSystem", 2,
                        () => { Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Theme_Updated.ToString())); });

                    themeIsOK = true;
                    TryShowCamera();
                });
            }
        }
    }
}
