/*
 * Keeps the pet-info screen's local copy of the player's pets and equipment, built from server
 * responses that arrive as facade events. Each event handler either replaces _petList and
 * _equipList or swaps one pet by id, then rebuilds the shared _curPetInfo through
 * RefreshCurPetData and dispatches a finish event for the UI to redraw. ChangeState and ExitModule
 * move between the sub-panels (attributes, fitting room, dance actions, training) by hiding the
 * old one and registering or showing the new one. The class also loads two shared materials and
 * caches one loaded prefab per pet id. PetInfo pairs a pet id with its ownership state and worn
 * clothes.
 */
using System.Collections.Generic;
using proto;
using UnityEngine;

namespace melbeVo
{
    public class UI_PetInfoProxy : ProxyBasic
    {
        #region __Vars
        private Transform _view;
        /// <summary>
        /// Pets the server reports as owned. RefreshData and RefreshBuyPetData replace the whole
        /// list; RefreshOnePet and TalentChange swap a single entry by id.
        /// </summary>
        private List<Pet> _petList = new List<Pet>();
        /// <summary>
        /// Equipment for all pets together; CurPetEquips filters it down to the current pet.
        /// </summary>
        private List<Equip> _equipList = new List<Equip>();
        /// <summary>
        /// Reset in place through Rest rather than replaced, so a reference taken from CurPetInfo
        /// keeps reflecting later refreshes.
        /// </summary>
        private PetInfo _curPetInfo = new PetInfo();

        private Material _highlightMat;
        private Material _grayMat;

        /// <summary>
        /// Becomes true after the first pet query response, so PetInfo_PetInfoDataReady is
        /// dispatched once; SetPetInfoState can clear it to let it fire again.
        /// </summary>
        private bool _petInfoDataReady = false;

        /// <summary>
        /// Filled on first use by TGameProxy.
        /// </summary>
        private GameProxy m_GameProxy;

        public ExtendCmd _extendCmd = ExtendCmd.None;

        /// <summary>
        /// Set from pet_ticket on a query response and from args[0] on a buy response; InitFirstPet
        /// resets it to 0.
        /// </summary>
        public int BuyCnt;

        public bool IsLstLoadShow;

        /// <summary>
        /// Sub-panel currently shown; ChangeState reads it to decide which panel to hide before
        /// switching.
        /// </summary>
        public StateType CurStateType = StateType.None;

        public enum StateType
        {
            None,
            Attr,
            FittingRoom,
            DanceAction,
            Train
        }

        /// <summary>
        /// Static, so one value is shared by every instance; it is passed on when the dance-action
        /// panel is registered.
        /// </summary>
        public static bool _isFromModelEnter = false;

        /// <summary>
        /// In ExitModule, All and Sub restore the home UI and also close the sub-panels, Hide only
        /// restores the home UI, and Self does nothing.
        /// </summary>
        public enum ExitType
        {
            All = 0,
            Sub = 1,
            Self = 2,
            Hide = 3
        }

        public enum ExtendCmd
        {
            None,
            AutoOpenTalent,
            AutoOpenUpgradeCloth,
            AutoOpenPetTitle
        }

        /// <summary>
        /// Have means owned with Pet data; Locked is an unowned PetVO of type 1; None covers type
        /// 2, ids with no PetVO, and the id-0 entry at the end of GetPetList; Ready is set only by
        /// InitFirstPet.
        /// </summary>
        public enum PetState
        {
            Ready,
            None,
            Locked,
            Have,
        }
        #endregion

        #region Constructors
        public UI_PetInfoProxy(string NAME) : base(NAME)
        {
        }
        #endregion

        #region __PublicFunctions
        public void SetView(Transform view)
        {
            _view = view;
        }
        #endregion

        #region __OverrideFunctions
        /// <summary>
        /// Subscribes the nine handlers and starts the material loads. OnDispose removes the same
        /// nine subscriptions, so the two lists must be kept in step.
        /// </summary>
        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Pet_Buy_rsp.ToString(), EventPetBuyRsp);

            facade.AddEvent(Event_Enum.PetInfo_QueryPetsRsp.ToString(), EventQueyPetsRsp);

            facade.AddEvent(Event_Enum.PetInfo_EquipRsp.ToString(), EventEquipRsp);
            facade.AddEvent(Event_Enum.PetInfo_ChangeEquip.ToString(), EventChangeEquip);

            facade.AddEvent(Event_Enum.YardCloth_RenameRsp.ToString(), EventRenameRsp);

            facade.AddEvent(Event_Enum.PetInfo_MotionUpgrade.ToString(), EventMotionUpgradeRsp);

            facade.AddEvent(Event_Enum.Title_UpdateTitle.ToString(), EventUpdateTitle);

            facade.AddEvent(Event_Enum.Potion_UpdateTrainPetData.ToString(), EventUpdateTrainPetData);

            facade.AddEvent(Event_Enum.UpradeCloth_UpgradeEquipSlotRsp.ToString(), EventUpgradeEquipSlotRsp);

            LoadMat();
        }

        /// <summary>
        /// Besides unsubscribing, this clears the static PetProxy.IsReadyToPlayHomeShow flag.
        /// </summary>
        public override void OnDispose()
        {
            PetProxy.IsReadyToPlayHomeShow = false;
            facade.RemoveEvent(Event_Enum.Pet_Buy_rsp.ToString(), EventPetBuyRsp);

            facade.RemoveEvent(Event_Enum.PetInfo_QueryPetsRsp.ToString(), EventQueyPetsRsp);

            facade.RemoveEvent(Event_Enum.PetInfo_EquipRsp.ToString(), EventEquipRsp);
            facade.RemoveEvent(Event_Enum.PetInfo_ChangeEquip.ToString(), EventChangeEquip);

            facade.RemoveEvent(Event_Enum.YardCloth_RenameRsp.ToString(), EventRenameRsp);

            facade.RemoveEvent(Event_Enum.PetInfo_MotionUpgrade.ToString(), EventMotionUpgradeRsp);

            facade.RemoveEvent(Event_Enum.Title_UpdateTitle.ToString(), EventUpdateTitle);

            facade.RemoveEvent(Event_Enum.Potion_UpdateTrainPetData.ToString(), EventUpdateTrainPetData);

            facade.RemoveEvent(Event_Enum.UpradeCloth_UpgradeEquipSlotRsp.ToString(), EventUpgradeEquipSlotRsp);
        }
        #endregion

        #region __PrivateFunctions

        /// <summary>
        /// Runs the after-naming path for the current pet without a purchase.
        /// </summary>
        public void TestNewPet()
        {
            NewPetSetNameCallback(CurPetInfo.ID);
        }

        public bool IsPetInfoDataReady
        {
            get { return _petInfoDataReady; }
        }

        public PetInfo CurPetInfo
        {
            get { return _curPetInfo; }
        }

        /// <summary>
        /// Attr and FittingRoom share the yard-cloth panel, so both hide it with the same event;
        /// None hides nothing.
        /// </summary>
        private void HideSubModule(StateType state)
        {
            switch (state)
            {
                case StateType.Attr:
                case StateType.FittingRoom:
                    facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_HideYardCloth.ToString(), null));
                    break;
                case StateType.DanceAction:
                    facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideActionPanel.ToString(), false));
                    break;
                // Unlike ExitModule, this path does not check HasCmd, so the train command has to
                // be registered whenever the state is Train.
                case StateType.Train:
                    (facade.GetCmd(UI_TrainCommand.NAME) as UI_TrainCommand).hidden();
                    break;
            }
        }

        private void RegisterOrShowSubModule(StateType state)
        {
            switch (state)
            {
                case StateType.Attr:
                    CommonDataMgr.RegisterYardClothCommond(UI_YardCloth.YardClothType.Info);
                    break;
                case StateType.FittingRoom:
                    CommonDataMgr.RegisterYardClothCommond(UI_YardCloth.YardClothType.FittingRoom);
                    break;
                case StateType.DanceAction:
                    CommonDataMgr.RegisterActionCommond(_isFromModelEnter);
                    break;
                case StateType.Train:
                    CommonDataMgr.RegisterTrainCommand(CurPetInfo.ID);
                    break;
            }
        }


        /// <summary>
        /// Same replace-by-id logic as RefreshOnePet, but it refreshes current data only when the
        /// pet is the current one and returns nothing. A null pet is ignored.
        /// </summary>
        public void TalentChange(proto.Pet pet)
        {
            if (pet == null)
            {
                return;
            }


            Pet oldPet = _petList.Find((Pet x) => {
                        return x.id == pet.id;
                    });
            if(oldPet != null)
            {
                // The score tip is filled only when the message carries power and the value
                // changed, for example 100 to 120.
                if(pet.powerSpecified && pet.power != oldPet.power)
                {
                    TGameProxy.FillScoreTipData(oldPet.power, pet.power, true);
                }

                // The old entry is removed and the new one is appended, so an updated pet moves to
                // the end of the list. An unknown pet is simply added.
                _petList.Remove(oldPet);
            }


            _petList.Add(pet);

            if (pet.id == CurPetInfo.ID)
            {
                RefreshCurPetData(CurPetInfo.ID);
            }
        }

        public void SetPetInfoState(bool dataReady = false)
        {
            _petInfoDataReady = dataReady;
        }

        public Material HighlightMat
        {
            get { return _highlightMat; }
        }

        public Material GrayMat
        {
            get { return _grayMat; }
        }

        /// <summary>
        /// Home UI and yard pets are shown again for Hide, Sub and All. The action panel, the train
        /// command and the yard-cloth command are closed for Sub and All only.
        /// </summary>
        public void ExitModule(ExitType type)
        {
            if (type == ExitType.Hide || type == ExitType.Sub || type == ExitType.All)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), true));
            }

            if (type == ExitType.All || type == ExitType.Sub)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.ShowOrHideActionPanel.ToString(), false));
                if (facade.HasCmd(UI_TrainCommand.NAME))
                {
                    (facade.GetCmd(UI_TrainCommand.NAME) as UI_TrainCommand).hidden();
                }
                facade.RemoveCmd(UI_YardClothCommand.NAME);
            }
        }

        /// <summary>
        /// A switch between Attr and FittingRoom only changes CurStateType, because both use one
        /// yard-cloth panel. Any other switch hides the old panel and registers the new one, even
        /// when the state is unchanged: Train to Train hides and re-registers training. The pets
        /// info list is hidden only in FittingRoom.
        /// </summary>
        public void ChangeState(StateType state)
        {
            if ((state == StateType.Attr && CurStateType == StateType.FittingRoom)
                || (state == StateType.FittingRoom && CurStateType == StateType.Attr))
            {
                CurStateType = state;
            }
            else
            {
                HideSubModule(CurStateType);
                CurStateType = state;
                RegisterOrShowSubModule(CurStateType);
            }

            if (state == StateType.FittingRoom)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), false));
            }
            else
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), true));
            }

            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ChangeStateFinish.ToString()));
        }

        /// <summary>
        /// If petID matches the player's current pet it becomes Have with that pet's data; any
        /// other id becomes Ready with no Pet data.
        /// </summary>
        public void InitFirstPet(uint petID)
        {
            BuyCnt = 0;

            Pet myPet = GameProxy.m_PlayerInfo.GetCurPet();
            if (petID == myPet.id)
            {
                _curPetInfo.Rest(myPet.id, PetState.Have, myPet, true);
            }
            else
            {
                _curPetInfo.Rest(petID, PetState.Ready, null, true);
            }
        }

        /// <summary>
        /// Builds a new PetInfo and leaves _curPetInfo untouched. An owned pet gives Have, PetVO
        /// type 1 gives Locked, and type 2 or a missing PetVO gives None. Any other type returns
        /// the defaults: ID 0, state None, Clothes null.
        /// </summary>
        public PetInfo GetOnePet(uint petID)
        {
            PetInfo curPet = new PetInfo();
            Pet pet = _petList.Find((Pet x) => {
                    return x.id == petID;
                });
            if(pet != null)
            {
                curPet.Rest(petID, PetState.Have, pet, true);
                return curPet;
            }
            PetVO petVo = DataBase.GetData<PetVO>(petID.ToString());
            if (petVo != null)
            {
                if(petVo.type == 1)
                {
                    curPet.Rest(petID, PetState.Locked, null, true);
                }
                else if(petVo.type == 2)
                {
                    curPet.Rest(petID, PetState.None, null, true);
                }
            }
            else
            {
                curPet.Rest(petID, PetState.None, null, true);
            }

            return curPet;
        }

        /// <summary>
        /// Order is owned pets in _petList order, then unowned type-1 pets as Locked, then one id-0
        /// None entry. Type 0 is skipped and unowned type 2 is not listed. Entries are built
        /// without fillClothes, so their Clothes are null.
        /// </summary>
        public List<PetInfo> GetPetList()
        {
            List<PetInfo> wholePet = new List<PetInfo>();
            foreach (Pet pet in _petList)
            {
                wholePet.Add(new PetInfo(pet.id, PetState.Have, pet));
            }

            Dictionary<string, PetVO> petVoDic = DataBase.GetDataDictionary<PetVO>();
            foreach (KeyValuePair<string, PetVO> item in petVoDic)
            {
                if (item.Value.type == 0)
                {
                    continue;
                }

                // The PetVO id is a comma-separated list and only its first element is used, so
                // "12,3" gives 12.
                uint pID = UIHelper.StringToTArray<uint>(item.Value.id, ',')[0];
                if (wholePet.Exists((PetInfo x) => { 
                        return x.ID == pID; 
                    }))
                {
                    continue;
                }

                if (item.Value.type == 1)
                {
                    wholePet.Add(new PetInfo(pID, PetState.Locked));
                }
            }

            wholePet.Add(new PetInfo(0, PetState.None));

            return wholePet;
        }

        /// <summary>
        /// Makes petID current, then dispatches PetInfo_SwitchPetFinish so the UI redraws from
        /// CurPetInfo.
        /// </summary>
        public void SwitchPet(uint petID)
        {

            RefreshCurPetData(petID);

            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_SwitchPetFinish.ToString()));
        }

        /// <summary>
        /// Keeps equips whose ClothVO type1 equals the current pet id. Null entries, id 0, and ids
        /// with no ClothVO are skipped.
        /// </summary>
        public List<Equip> CurPetEquips()
        {
            List<Equip> equipsList = new List<Equip>();
            ClothVO clothVo = null;
            foreach (Equip equip in _equipList)
            {
                if(equip == null || equip.id == 0)
                {
                    continue;
                }
                clothVo = DataBase.GetData<ClothVO>(equip.id.ToString());
                if(clothVo != null && CurPetInfo.ID == clothVo.type1)
                {
                    equipsList.Add(equip);
                }
            }

            return equipsList;
        }

        protected GameProxy TGameProxy
        {
            get
            {
                if (m_GameProxy == null)
                {
                    m_GameProxy = (GameProxy)Facade.instance.GetProxy(GameCommand.NAME);
                }
                return m_GameProxy;
            }
        }

        #endregion

        #region __PrivateEvent

        /// <summary>
        /// Needs exactly two args but reads only the pet in args[0]. The follow-up event fires only
        /// when that pet is the current one.
        /// </summary>
        private bool EventUpgradeEquipSlotRsp(object[] args)
        {
            if(args == null || args.Length != 2)
            {
                return true;
            }

            if (RefreshOnePet((Pet)args[0], false))
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UpgradeCloth_UpgradeClothRsp.ToString()));
            }

            return true;
        }

        /// <summary>
        /// Requires at least one arg; the pet in args[0] replaces its entry, and the event fires
        /// only for the current pet.
        /// </summary>
        private bool EventUpdateTrainPetData(object[] args)
        {
            if(args == null || args.Length <= 0)
            {
                return true;
            }

            if(RefreshOnePet((Pet)args[0], false))
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_UpdateTrainPetDataCurPetOK.ToString()));
            }

            return true;
        }

        /// <summary>
        /// The pet is in args[1]. The title-change event fires only when it is the current pet.
        /// </summary>
        private bool EventUpdateTitle(object[] args)
        {
            if(args == null || args.Length != 2)
            {
                return true;
            }

            if(RefreshOnePet((Pet)args[1], false))
            {
                RefreshCurPetData(CurPetInfo.ID);

                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_TitleChange.ToString()));
            }
            return true;
        }

        /// <summary>
        /// Requires exactly one arg, a pet in args[0]; current data is refreshed when it is the
        /// current pet.
        /// </summary>
        private bool EventMotionUpgradeRsp(object[] args)
        {
            if(args == null || args.Length != 1)
            {
                return true;
            }

            if(RefreshOnePet((Pet)args[0], false))
            {
                RefreshCurPetData(CurPetInfo.ID);
            }

            return true;
        }

        /// <summary>
        /// Renames the Pet object already in _petList in place. Ids not in the list are ignored.
        /// For the current pet, the refresh lets PetInfo.Name return the new name.
        /// </summary>
        private bool EventRenameRsp(object[] args)
        {
            if(args == null || args.Length != 2)
            {
                return true;
            }

            uint petID = (uint)args[0];
            string newName = (string)args[1];
            Pet pet = _petList.Find(x=>x.id == petID);
            if(pet == null)
            {
                return true;
            }

            pet.name = newName;
            if(petID == CurPetInfo.ID)
            {
                RefreshCurPetData(CurPetInfo.ID);

                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_CurPetRenameFinish.ToString()));
            }


            return true;
        }

        /// <summary>
        /// Plays the sound and sends the equip request for the current pet, with take_off set when
        /// args[0] is false. Nothing local changes here; the pet and _equipList are updated by
        /// EventEquipRsp.
        /// </summary>
        private bool EventChangeEquip(object[] args)
        {
            if (args == null || args.Length < 2)
            {
                return true;
            }
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.shizhuang);
            bool isWearCloth = (bool)args[0];
            Equip equip = (Equip)args[1];
            (new C2S_EQUIP_PET_REQ()).execute(new C2S_EQUIP_PET_REQ.EquipPetReqData()
            {
                pet_id = CurPetInfo.ID,
                equip_id = equip.id,
                take_off = !isWearCloth
            });
            return true;
        }

        /// <summary>
        /// Responses that arrive while the view is unset or inactive are dropped, with no later
        /// refresh.
        /// </summary>
        private bool EventEquipRsp(object[] args)
        {
            if(_view == null || !_view.gameObject.activeSelf)
            {
                return true;
            }
            if(args == null || args.Length != 2)
            {
                return true;
            }

            // args[0] replaces the whole equip list and args[1] the pet; current data is always
            // refreshed.
            RefreshEquipData((List<Equip>)args[0], (Pet)args[1]);
            return true;
        }

        private bool EventQueyPetsRsp(object[] args)
        {
            if(args == null || args.Length < 1)
            {
                return true;
            }

            // The response brings the full pet and equip lists, which replace the local ones.
            QUERY_PETS_RSP rsp = (QUERY_PETS_RSP)args[0];
            BuyCnt = rsp.pet_ticket;
            RefreshData(rsp.list, rsp.equip_list);
            if(!_petInfoDataReady)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString()));
                _petInfoDataReady = true;
            }

            return true;
        }

        /// <summary>
        /// args[0] is the new ticket count and args[1] the full pet list after the purchase. An
        /// empty or null list leaves BuyCnt unchanged.
        /// </summary>
        private bool EventPetBuyRsp(object[] args)
        {
            if(args == null || args.Length != 2)
            {
                return true;
            }

            List<Pet> petList = (List<Pet>)args[1];
            if(petList == null || petList.Count <= 0)
            {
                return true;
            }

            BuyCnt = (int)args[0];
            RefreshBuyPetData(petList);

            return true;
        }

        #endregion

        #region __PrivateFunction

        /// <summary>
        /// Compares the old _petList with the new list, so it has to run before _petList is
        /// replaced. If the current pet was unowned and is now owned it wins; otherwise the first
        /// newly owned id wins. Old {1,2}, new {1,2,5}: current 5 gives 5, current 3 gives 5. If
        /// nothing is new, the current id is returned.
        /// </summary>
        private uint GetBuyPetID(List<Pet> petList)
        {
            uint ret = CurPetInfo.ID;
            if(_petList.Find((Pet x) => {
                        return x.id == ret;
                    }) == null 
                && petList.Find((Pet x) => {
                        return x.id == ret;
                    }) != null)
            {
                return ret;
            }
            foreach (Pet pet in petList)
            {
                if(_petList.Find((Pet x) => { 
                            return x.id == pet.id; 
                        }) == null)
                {
                    return pet.id;
                }
            }

            return ret;
        }

        private void RefreshEquipData(List<Equip> equipList, Pet pet)
        {
            _equipList = equipList;
            RefreshOnePet(pet, true);

            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ChangeEquipFinish.ToString()));
        }

        /// <summary>
        /// Naming opens when buyPetID equals the current id. That includes the case where
        /// GetBuyPetID found no new pet and fell back to the current id.
        /// </summary>
        private void RefreshBuyPetData(List<Pet> petList)
        {
            uint buyPetID = GetBuyPetID(petList);


            _petList = petList;
            if(buyPetID == CurPetInfo.ID)
            {
                // The naming command is registered before it is executed. Its callback,
                // NewPetSetNameCallback, runs after the player names the pet.
                facade.RegisterCmd(typeof(UI_SetNameCommand), UI_SetNameCommand.NAME);
                facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_SetName.ToString(), new UI_SetNameProxy.SetNameData()
                {
                    oldName = string.Empty,
                    petID = buyPetID,
                    type = UI_SetNameProxy.SetNameType.Pet,
                    callback = NewPetSetNameCallback
                }));
                RefreshCurPetData(CurPetInfo.ID);

                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_CurPetBuyFinish.ToString()));
            }
            // Dispatched on every successful buy, with the chosen id, whether or not it is the
            // current pet.
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_BuyOnePetFinish.ToString(), buyPetID));
        }

        /// <summary>
        /// Leaves pet info and opens the get-pet screen for petID, with the close mask not skipped.
        /// </summary>
        private void NewPetSetNameCallback(uint petID)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ExitPetInfo.ToString()));
            UI_GetPet.GetPetInitData data = new UI_GetPet.GetPetInitData();
            data.petID = petID;
            data.skipCloseMask = false;
            CommonDataMgr.ShowGetPet(data);
        }

        /// <summary>
        /// Replaces both lists wholesale and re-resolves the current id against them; a pet no
        /// longer owned falls back to the PetVO lookup.
        /// </summary>
        private void RefreshData(List<Pet> petList, List<Equip> equipList)
        {
            _petList = petList;
            _equipList = equipList;

            RefreshCurPetData(_curPetInfo.ID);
        }


        /// <summary>
        /// Returns true exactly when current data was refreshed: the pet is the current one or
        /// forceRefreshCur is set. A null pet returns false and changes nothing.
        /// </summary>
        private bool RefreshOnePet(Pet pet, bool forceRefreshCur = false)
        {
            if(pet == null)
            {
                return false;
            }


            Pet oldPet = _petList.Find((Pet x) =>
                    {
                        return x.id == pet.id;
                    });
            if (oldPet != null)
            {
                if (pet.powerSpecified && pet.power != oldPet.power)
                {
                    TGameProxy.FillScoreTipData(oldPet.power, pet.power, true);
                }

                _petList.Remove(oldPet);
            }


            _petList.Add(pet);

            if (pet.id == CurPetInfo.ID || forceRefreshCur)
            {
                RefreshCurPetData(CurPetInfo.ID);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Owned ids become Have with data, type 1 becomes Locked, and type 2 or a missing PetVO
        /// becomes None. For any other PetVO type, _curPetInfo keeps whatever pet it held before.
        /// </summary>
        private void RefreshCurPetData(uint petID)
        {
            if (_curPetInfo == null)
            {
                _curPetInfo = new PetInfo();
            }

            Pet pet = _petList.Find((Pet x) => { return x.id == petID; });
            if (pet != null)
            {
                _curPetInfo.Rest(petID, PetState.Have, pet, true);
            }
            else
            {
                PetVO petVo = DataBase.GetData<PetVO>(petID.ToString());
                if (petVo != null)
                {
                    if (petVo.type == 1)
                    {
                        _curPetInfo.Rest(petID, PetState.Locked, null, true);
                    }
                    else
                    {
                        if (petVo.type == 2)
                        {
                            _curPetInfo.Rest(petID, PetState.None, null, true);
                        }
                    }
                }
                else
                {
                    _curPetInfo.Rest(petID, PetState.None, null, true);
                }
            }
        }

        /// <summary>
        /// Loads are asynchronous, so HighlightMat and GrayMat are null until their callbacks run.
        /// Each material's shader is replaced with the one Shader.Find returns for the same name.
        /// </summary>
        private void LoadMat()
        {
            UGUItools.LoadAssetByAssetBundle<Material>(Enum_Bundle.ui_bundle.ToString(), "Highlight", (Material obj) =>
                {
                    _highlightMat = obj;
                    _highlightMat.shader = Shader.Find(_highlightMat.shader.name);
                });

            UGUItools.LoadAssetByAssetBundle<Material>(Enum_Bundle.ui_bundle.ToString(), "Gray", (Material obj) =>
            {
                _grayMat = obj;
                _grayMat.shader = Shader.Find(_grayMat.shader.name);
            });
        }

        #endregion

        #region Caches

        /// <summary>
        /// One loaded prefab asset per pet id, filled by GetCacheGo.
        /// </summary>
        public class CacheData
        {
            public uint petId;
            public GameObject go;

            public CacheData(){}
        }
        private List<CacheData> _cacheDatas = new List<CacheData>();
        /// <summary>
        /// On a cache hit, act runs at once; otherwise it runs when the load completes. The ResVO
        /// bundle and prefab2 are used, or a fallback prefab when no ResVO exists. If a ResVO is
        /// registered but returns null, act is never called.
        /// </summary>
        public void GetCacheGo(uint petId, System.Action<GameObject> act)
        {
            CacheData data = _cacheDatas.Find(x => x.petId == petId);
            if(data != null && data.go != null)
            {
                if(act != null)
                {
                    act(data.go);
                }
                return;
            }

            string bundle = null;
            string prefab = null;
            if (DataBase.HasData<ResVO>(petId.ToString()))
            {
                ResVO resVo = DataBase.GetData<ResVO>(petId.ToString());
                if(resVo == null)
                {
                    return;
                }
                bundle = resVo.bundle;
                prefab = resVo.prefab2;
            }
            else
            {
                bundle = Enum_Bundle.ui_bundle.ToString();
                prefab = "UI_BustPhoto_NO";
            }
            UGUItools.LoadAssetByAssetBundle<GameObject>(bundle, prefab, (obj) =>
                {
                    // Two overlapping loads for one id both reach here; only the first is stored,
                    // but both callers get their own result.
                    if (!_cacheDatas.Exists(x => x.petId == petId))
                    {
                        _cacheDatas.Add(new CacheData() { petId = petId, go = obj });
                    }

                    if(act != null)
                    {
                        act(obj);
                    }
                });
        }

        #endregion

        #region PetInfo

        /// <summary>
        /// Snapshot of one pet slot for the UI: its id, state, Pet data if owned, and the cloth ids
        /// it wears.
        /// </summary>
        public class PetInfo
        {
            private uint _petID;
            private Pet _pet;
            private PetState _state;
            /// <summary>
            /// Filled only when fillClothes is true. Otherwise it stays null after the constructor,
            /// or keeps its previous value after Rest.
            /// </summary>
            private uint[] _clothes;

            public PetInfo()
            {
                _petID = 0;
                _clothes = null;
                _pet = null;
                _state = PetState.None;
            }

            public PetInfo(uint petID, PetState state, Pet pet = null, bool fillClothes = false)
            {
                _petID = petID;
                _state = state;
                _pet = pet;
                if (fillClothes)
                {
                    FillClothes();
                }
            }

            public uint ID
            {
                get { return _petID; }
            }

            public Pet PetData
            {
                get { return _pet; }
            }

            public PetState State
            {
                get { return _state; }
            }

            public uint[] Clothes
            {
                get { return _clothes; }
            }

            /// <summary>
            /// An owned pet with a non-empty name shows that name; anything else gets the name
            /// looked up by id.
            /// </summary>
            public string Name
            {
                get
                {
                    if (_state == PetState.Have && _pet != null && !string.IsNullOrEmpty(_pet.name))
                    {
                        return _pet.name;
                    }
                    return ConvertDataMgr.CheckPetName(_petID, string.Empty);
                }
            }

            /// <summary>
            /// Empty when there is no Pet data. Otherwise the birthday timestamp is formatted with
            /// a pattern fetched through GetTextByID.
            /// </summary>
            public string BirthDay
            {
                get
                {
                    if (_pet == null)
                    {
                        return string.Empty;
                    }
                    return UIHelper.Timestamp2DateTime(_pet.birthday).ToString(ConvertDataMgr.GetTextByID("967", string.Empty));
                }
            }

            public string Desc
            {
                get
                {
                    PetVO petVo = DataBase.GetData<PetVO>(_petID.ToString());
                    if (petVo != null)
                    {
                        return ConvertDataMgr.GetTextByID(petVo.desc9, string.Empty);
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Mutates this instance, which is how the proxy updates _curPetInfo without replacing
            /// it.
            /// </summary>
            public void Rest(uint petID, PetState state, Pet pet = null, bool fillClothes = false)
            {
                _petID = petID;
                _state = state;
                _pet = pet;
                if (fillClothes)
                {
                    FillClothes();
                }
            }

            /// <summary>
            /// _pet can be null here for Locked, None or Ready states.
            /// </summary>
            private void FillClothes()
            {
                _clothes = CommonDataMgr.GetPetWearCloth(_pet).ToArray();
            }

            /// <summary>
            /// An empty slot or equip id 0 never matches, so IsWearCloth(0) is false.
            /// </summary>
            public bool IsWearCloth(uint id)
            {
                if (_pet == null)
                {
                    return false;
                }
                foreach (Pet.EquipSlot slot in _pet.equip_slot_list)
                {
                    if (slot.equip != null && slot.equip.id != 0 && slot.equip.id == id)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The first slot with the given position decides; an empty slot or a missing position
            /// gives 0.
            /// </summary>
            public uint GetWearEquipID(EQUIP_POS pos)
            {
                if (_pet == null)
                {
                    return 0;
                }
                foreach (Pet.EquipSlot slot in _pet.equip_slot_list)
                {
                    if (slot.pos == pos)
                    {
                        if (slot.equip == null || slot.equip.id == 0)
                        {
                            return 0;
                        }
                        return slot.equip.id;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Never returns null. A missing slot gives a new empty slot for that position, which
            /// is not added to the pet.
            /// </summary>
            public Pet.EquipSlot GetEquipPos(EQUIP_POS pos)
            {
                Pet.EquipSlot slot = null;
                if (_pet != null)
                {
                    slot = _pet.equip_slot_list.Find(x => x.pos == pos);
                }
                if (slot == null)
                {
                    slot = new Pet.EquipSlot() { pos = pos, equip = null };
                }
                return slot;
            }

            /// <summary>
            /// Returns a new Equip holding the slot's id and aging_time, so changes to it do not
            /// reach the pet's slot.
            /// </summary>
            public Equip GetWearEquip(EQUIP_POS pos)
            {
                if (_pet == null)
                {
                    return null;
                }
                foreach (Pet.EquipSlot slot in _pet.equip_slot_list)
                {
                    if (slot.pos == pos)
                    {
                        if (slot.equip == null || slot.equip.id == 0)
                        {
                            return null;
                        }
                        return new Equip() { id = slot.equip.id, aging_time = slot.equip.aging_time };
                    }
                }
                return null;
            }
        }

        #endregion
    }
}
