/*
 * Drives the friend-visit scene. On awake it finds the Space object, creates the friend pet
 * camera, resets the current pet layer to pet1 and subscribes to the loading, first-refresh, audio
 * and friend-query-reply events. On start it builds the scene points, places the local player's
 * pet and asks the server for the friend's info. The reply handler accepts only the friend whose
 * id matches VisitFriendProxy._friendId, stores it, loads that friend's theme and registers the
 * visit UI mediator. The friend's own pet is loaded later, when the first-refresh event arrives.
 * Destroy unsubscribes every event and removes both pet commands.
 */
namespace melbeVo
{
    using melbeVo.Utils;
    using proto;
    using UnityEngine;

    public class VisitFriendScene : SceneBasic
    {
        private Transform _themePoint;
        private Transform petObjsCon;
        private GameObject _space;
        private GameObject _petCamera;
        private VisitFriendProxy _VisitFriendProxy;
        private UI_VisitFriendProxy _uiVisitFriendProxy;

        // Methods
        public VisitFriendScene()
        {
        }

        protected override void GameAwake()
        {
            // GameStart and LoadTheme both read _space, so the scene needs an object tagged Space.
            _space = GameObject.FindGameObjectWithTag("Space");
            _petCamera = UGUItools.CreateCompByPrefab("Prefabs/Camera/PetCameraFriend", null, false);
            if (_petCamera != null)
            {
                _petCamera.name = "PetCamera";
            }
            // CurPetLayer is static, so it is reset here and not kept from an earlier visit.
            VisitFriendProxy.CurPetLayer = Enum_Layer.pet1;
            facade.AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), EventHideLoadingScene);
            facade.AddEvent(Event_Enum.UIVisitFriend_FirstRefreshHomeUI.ToString(), EventFirstRefreshHomeUI);
            facade.AddEvent(Event_Enum.Home_PlayAudio.ToString(), EventPlayAudio); 
            facade.AddEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), EventHideLoadingScene);
            facade.RemoveEvent(Event_Enum.UIVisitFriend_FirstRefreshHomeUI.ToString(), EventFirstRefreshHomeUI);
            facade.RemoveEvent(Event_Enum.Home_PlayAudio.ToString(), EventPlayAudio);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
            facade.RemoveCmd(CMD_Enum.FriendPetMy.ToString());
            facade.RemoveCmd(CMD_Enum.FriendPetHe.ToString());
        }

        private bool EventFirstRefreshHomeUI(params object[] args)
        {
            // Reads VisitFriendProxy._friend, so it depends on the query reply having been handled
            // first. The friend's pet goes on layer pet2 with shadow index 1; the local pet uses
            // pet1 and 0.
            if (TUIVisitFriendProxy.home != null)
            {
                LoadPet(CMD_Enum.FriendPetHe, Enum_Layer.pet2, VisitFriendProxy._friend.pet, 1);
            }
            return true;
        }

        private bool EventHideLoadingScene(params object[] args)
        {
            BackGroundMusic.instance.StopBgSound();
            BackGroundMusic.instance.PlayBgSound(ResMgr.friendBGMusic, true, 0.3f);
            return true;
        }

        private bool EventQueryInfoRsp(params object[] args)
        {
            // Only a single-argument call is handled; any other shape is ignored.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            Friend friend = (Friend)args[0];
            // Replies for any other player are dropped and leave _friend unchanged.
            if (friend.id != VisitFriendProxy._friendId)
            {
                return true;
            }
            VisitFriendProxy._friend = friend;

            // The theme and the UI mediator are created only after _friend is set, because both
            // use the friend's data.
            LoadTheme();
            UI_VisitFriendMediator.DoRegister();

            return true;
        }

        private bool EventPlayAudio(params object[] args)
        {
            if ((args == null) || (args.Length < 1))
            {
                return true;
            }
            // Volume defaults to 1; a second argument must be a boxed float, because unboxing any
            // other type throws.
            float vol = 1f;
            if (args.Length > 1)
            {
                vol = (float) args[1];
            }
            // Only these two audio ids play a sound; the clip loads asynchronously, and the
            // callback uses the captured volume.
            switch (((PetEnum.AudioID)args[0]))
            {
                case PetEnum.AudioID.HitAnimal:
                    UIHelper.GetAudioClipByName("Hit", delegate (AudioClip x)
                    {
                        BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, x, vol, true);
                    }, Enum_Bundle.audio_bundle.ToString());
                    break;
                case PetEnum.AudioID.KillAnimal:
                    UIHelper.GetAudioClipByName("Click_animal", delegate (AudioClip x)
                    {
                        BackGroundMusic.PlayEffectSound(GameApp.instance.gameObject, x, vol, true);
                    }, Enum_Bundle.audio_bundle.ToString());
                    break;
            }
            return true;
        }

        protected override void GameStart()
        {
            base.GameStart();

            TVisitFriendProxy.InitScenePoints();
            PetProxy.IsShowYardPet = true;
            // petObjsCon must be found before LoadPet runs, because LoadPet uses it as the parent.
            // The offset is (0, 0, -2).
            petObjsCon = _space.transform.FindChild("Pets");
            petObjsCon.transform.localPosition = Vector3.back * 2f;
            // The local player's pet is created right away, while the friend's pet waits for the
            // first-refresh event.
            LoadPet(CMD_Enum.FriendPetMy, Enum_Layer.pet1, GameProxy.m_PlayerInfo.GetCurPet(), 0);

            // 由于这个command绑定的回调在别人到home时也会监听到Event_Enum.UIFriendInfo_QueryInfoRsp事件，
            // 为保证创建到home的顺序为：经营管理界面 -> 查询信息 -> 创建实体 -> 创建theme
            // 所以先查询信息,查询到再创建其他
            new C2S_SNS_FRIENDS_QUERY_REQ().execute(new C2S_SNS_FRIENDS_QUERY_REQ.SnsFriendsQueryReqData
            {
                player_id = VisitFriendProxy._friendId
            });
        }

        protected override void GameUpdate()
        {
            base.GameUpdate();
        }

        /// <summary>
        /// Fills a StructPet description and passes it to CommonDataMgr.CreateDog. Position depends
        /// on the command: FriendPetMy uses the yard spawn point, FriendPetHe uses the friend spawn
        /// point, and both use the yard rotation. The pet id must have a PetVO entry in DataBase,
        /// which supplies the bundle, prefab and scale.
        /// </summary>
        private void LoadPet(CMD_Enum cmd, Enum_Layer layer, Pet pet, int shadowIdx)
        {
            StructPet structPet = new StructPet
            {
                parent = this.petObjsCon.gameObject,
                isCheckCharacterCtr = true,
                isLocalPos = false,
                isLocalRotate = false
            };
            if (cmd == CMD_Enum.FriendPetMy)
            {
                structPet.pos = PetEnum.m_YardPetBornPos;
                structPet.rotate = PetEnum.m_YardPetBornRot;
            }
            else if (cmd == CMD_Enum.FriendPetHe)
            {
                structPet.pos = PetEnum.m_FriendHeBornPos;
                structPet.rotate = PetEnum.m_YardPetBornRot;
            }
            // The command name doubles as the mediator name, which is how GameOnDestroy can remove
            // the pet commands by the same enum.
            structPet.mediatorName = cmd.ToString();
            uint id = pet.id;
            PetVO data = DataBase.GetData<PetVO>(id.ToString());
            structPet.bundle = data.bundle;
            structPet.prefab = data.prefab;
            // A uniform scale, for example data.scale 1.2 gives (1.2, 1.2, 1.2).
            structPet.scale = (Vector3.one * data.scale);
            structPet.petLayer = layer;
            // Any command other than FriendPetMy gets the FriendHe pet type.
            structPet.createPar = new FriendPet.FriendPetCreateData
            {
                petID = pet.id,
                petLayer = layer,
                fsmPetData = cmd == CMD_Enum.FriendPetMy ? PetEnum.PetType.FriendMy : PetEnum.PetType.FriendHe
            };
            structPet.shadowType = Shadow.ShadowType.Camera;
            structPet.shadowIndex = shadowIdx;
            structPet.shadowRefreshPos = true;
            structPet.shadowRefreshPosY = true;
            structPet.shadowLayer = Enum_Layer.Default;
            structPet.poseType = ClothMgr.PoseType.LikeAnimal;
            // Clothes come from whatever the given pet is wearing, so each pet shows its own
            // outfit.
            structPet.clothIDs = CommonDataMgr.GetPetWearCloth(pet).ToArray();
            CommonDataMgr.CreateDog(structPet);
        }

        /// <summary>
        /// Looked up once by VisitFriendCommand's name, where the proxy was created, then cached.
        /// </summary>
        private VisitFriendProxy TVisitFriendProxy
        {
            get
            {
                if (this._VisitFriendProxy == null)
                {
                    this._VisitFriendProxy = (VisitFriendProxy) this.facade.GetProxy(VisitFriendCommand.NAME);
                }
                return this._VisitFriendProxy;
            }
        }

        private UI_VisitFriendProxy TUIVisitFriendProxy
        {
            get
            {
                if (this._uiVisitFriendProxy == null)
                {
                    this._uiVisitFriendProxy = (UI_VisitFriendProxy)this.facade.GetProxy(UI_VisitFriendCommand.NAME);
                }
                return this._uiVisitFriendProxy;
            }
        }

        /// <summary>
        /// The theme mount is found once and reused. The friend's theme id is normalized by
        /// CheckTheme before the lookup, and a missing HomeThemeVO means nothing is loaded. Once
        /// the asset arrives it is cloned under the mount and its shaders are forced. Two seconds
        /// later Theme_Updated is dispatched.
        /// </summary>
        private void LoadTheme()
        {
            if (this._themePoint == null)
            {
                this._themePoint = this._space.transform.FindChild("Scene/Theme");
            }
            HomeThemeVO data = DataBase.GetData<HomeThemeVO>(ConvertDataMgr.CheckTheme(VisitFriendProxy._friend.theme).ToString());
            if (data != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(data.bundle, data.prefab, delegate (GameObject obj) {
                    GameObject go = UIHelper.CloneGo(_themePoint, obj, 1f, true, true, true);
                    ShaderTools.ForceShaderSpecifyObj(go);

                    // The timer is registered under a fixed key with a 2-second delay.
                    TimerMgr.Register("delayToShowWeatherSystem", 2f, delegate()
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.Theme_Updated.ToString()));
                    });
                });
            }
        }
    }
}
