/*
 * Training screen for one pet. GameStart finds its parts, fills in the potion button, puts the pet
 * anchor on the UI layer, registers three event handlers and reports the submodule ready. Each
 * setEachData stores the pet data and rebuilds the 3D model only when the pet object changes. It
 * checks cookies against a parameter, shows name and sex, and for an owned pet fills the property
 * rows through updateEach and eachTrainAttr, which reuse cached row views. toTrain sends an
 * activate request and, one second later, opens the raise screen and hides this view. Selected ids
 * pass through static fields of UI_TrainProxy.
 */
using System;
using System.Collections.Generic;
using melbeVo;
using proto;
using UnityEngine;
using UnityEngine.UI;

public class UI_Train : ViewBasic
{
    #region beginning

    public static bool locked = false;

    /// <summary>
    /// Layer index from LayerMask.NameToLayer for the UI layer, applied to the pet subtree in
    /// GameStart.
    /// </summary>
    private int _layerMask;
    private Transform _tran_pet;
    private Transform _tran_petInfo;
    private Transform _tran_propertyInfo;
    private Transform _tran_propertyInfo_grid;
    private Transform _train_Mid;
    private GameObject _potion_Tip;

    private GameObject UI_Train_Property;

    int index = 0;
    GameObject _originalPrefab;
    /// <summary>
    /// Reused row views. On every refresh they are filled from slot 0 in the order of matched
    /// attributes, and they are never destroyed here.
    /// </summary>
    UI_Property_Item[] _perpertyItemList = new UI_Property_Item[6];

    GameObject potionBtn;

    #endregion

    UI_TrainPetVO _data;

    /// <summary>
    /// Set in showPet3DModle from the cookie check, and read by toTrain.
    /// </summary>
    bool canExcerciseYourPet;

    List<TrainAttr.Attr> attrs;

    /// <summary>
    /// Pet reference of the model currently built, compared so the same pet is not rebuilt.
    /// </summary>
    private Pet m_lastPet = null;
    private int _indexOfPropertyItem = 0;
    protected override void GameAwake()
    {
    }

    protected override void GameOnDestroy()
    {
        // Clears the static cache so getGameProxy fetches the proxy again.
        _gameproxy = null;

        clean_while_hidden();

        // Removes the same three handlers that GameStart added.
        facade.RemoveEvent(Event_Enum.PetInfo_ClickTrain.ToString(), toTrain);
        facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
        facade.RemoveEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);
    }

    protected override void GameStart()
    {
        // Vector3.back is (0, 0, -1) in local space.
        transform.localPosition = Vector3.back;

        Transform clothmask = transform.FindChild("MC/Mid/3D/clothmask");
        melbeVo.Utils.ShaderTools.ForceShaderSpecifyObj(clothmask.gameObject);

        _tran_pet = transform.FindChild("MC/Mid/3D/Pet");
        _tran_petInfo = transform.FindChild("MC/Mid/UI_petInfo");
        _train_Mid = transform.FindChild("MC/Mid");

        UI_Train_Property = _train_Mid.FindChild("UI_Train_Property").gameObject;
        _tran_propertyInfo = transform.FindChild("MC/Mid/UI_PropertyInfo");
        _tran_propertyInfo_grid = _tran_propertyInfo.FindChild("grid");

        // potionBtn stays null until this callback runs.
        PrefabInPrefab.GetChild(transform.FindChild("MC/Mid/potionBtn"), delegate(GameObject obj)
        {
            potionBtn = obj;
            UIHelper.FillCommonBtn(potionBtn, new UIHelper.FillCommonBtnData()
            {
                text = ConvertDataMgr.GetTextByID("378"),
                clickEvent = toPotion,
            });
        });

        _potion_Tip = transform.FindChild("MC/Mid/potionTip").gameObject;
        // Clears the grid so that it holds only rows created by eachTrainAttr.
        UIHelper.DestroyAllChildren(_tran_propertyInfo_grid);

        _layerMask = LayerMask.NameToLayer(Enum_Layer.UI.ToString());
        // Only the children under the pet anchor at this moment are changed.
        SetChildLayerMask(_tran_pet);

        RefreshTrainFeedTip();
        facade.AddEvent(Event_Enum.PetInfo_ClickTrain.ToString(), toTrain);
        facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
        facade.AddEvent(Event_Enum.CreatePetOver.ToString(), CreatePetOver);

        // Tells the pet info container that this submodule has finished setting up.
        facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_SubModuleOK.ToString()));
    }

    private bool EventRedDotChange(params object[] args)
    {
        // A payload that is null or not a single element is ignored. Every path returns true.
        if (args == null || args.Length != 1)
        {
            return true;
        }
        List<Enum_RedDot> l = (List<Enum_RedDot>)args[0];
        if (l != null && l.Contains(Enum_RedDot.HasTrainFeed))
        {
            RefreshTrainFeedTip();
        }
        return true;
    }

    private void RefreshTrainFeedTip()
    {
        bool has_train_feed = GameProxy.m_PlayerInfo.LocalRedDot.has_train_feed;
        UIHelper.SetActive(has_train_feed, _potion_Tip);
    }

    private void toPotion(GameObject go)
    {
        // Reacts only when the click comes from the potion button object itself.
        if (go == potionBtn)
        {
            CommonDataMgr.RegisterTrainingPotion();
        }
    }

    private bool toTrain(params object[] args)
    {

        // With too few cookies, text 147 is shown and nothing is sent.
        if (!canExcerciseYourPet)//cookie不够
        {
            string txt = ConvertDataMgr.GetTextByID("147");
            MessageBox.SendSimpleMsg(txt);

            return true;
        }
        DebugTool.LogGreen("_data.tablevo.id : " + _data.tablevo.id);
        // The table id string is parsed to int and then cast to uint. Other screens read it
        // through this static field.
        UI_TrainProxy.idOfPetSelected = (uint)Convert.ToInt32(_data.tablevo.id);
        C2S_ACTIVE_PET_REQ req = new C2S_ACTIVE_PET_REQ();
        req.execute(new C2S_ACTIVE_PET_REQ.ActivePetReqData()
        {
            id = UI_TrainProxy.idOfPetSelected,
        });
        // After a one second timer named delayTrain, the raise screen opens in Train mode, this
        // view is hidden through its command, and pet info is told to hide.
        TimerMgr.Register("delayTrain", 1f, delegate
        {
            UI_RaisePetMediator.RegisterRaise(new UI_RaisePet.RaisePetInitData()
            {
                enter_type = UI_RaisePetProxy.RaiseState.Train,
                extra_par = UI_RaisePetProxy.ExtraPar.Train
            });
            (facade.GetCmd(UI_TrainCommand.NAME) as UI_TrainCommand).hidden();
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_HidePetInfo.ToString()));
        });
        return true;
    }

    protected override void GameUpdate()
    {
    }

    //每次UI_PetInfoMediator内,当前训练的宠物换了,就会调用此函数
    public override void InitData(IData data)
    {
        // This local shadows the field, and setEachData assigns the field.
        UI_TrainPetVO _data = data as UI_TrainPetVO;
        setEachData(_data);
    }

    /// <summary>
    /// 设置当前训练的宠物数据并刷新3D模型和属性信息
    /// </summary>
    /// <param name="vo"></param>
    public void setEachData(UI_TrainPetVO vo)
    {
        _data = vo;

        showPet3DModle();

        // A nonzero identy, which the command sets when opened with an argument, overrides the
        // selected pet id.
        if (UI_TrainProxy.proxy.identy != 0)
        {
            UI_TrainProxy.idOfPetSelected = UI_TrainProxy.proxy.identy;
        }

        index++;
    }

    private void clean_while_hidden()
    {
    }

    #region 3D模型特殊初始化

    private bool CreatePetOver(params object[] args)
    {
        // Reacts only while this view is active. args[0] is the created object and args[1] is the
        // tag given in InitStructPetData. A matching UI_Train_Pet tag sets ActID to 0.
        if (this != null && this.gameObject != null && this.gameObject.activeInHierarchy)
        {
            GameObject _go = (GameObject)args[0];
            string param = args[1].ToString();
            if (param.Equals(CMD_Enum.UI_Train_Pet.ToString()))
            {
                _go.transform.GetComponent<Animator>().SetInteger("ActID", 0);
            }
        }

        return true;
    }

    void showPet3DModle()
    {
        Pet data = _data.pet;
        PetVO tablevo = _data.tablevo;
        // Stays empty when the data has no pet, so the model is built with no cloth ids.
        uint[] ids = new uint[0];
        StructPet structData = null;
        if (data != null)
        {
            ids = ConvertDataMgr.GetClothIDs(data.equip_slot_list);
        }
        // The model is scaled by the table's scaleBattle and uses the table prefab name with
        // "_cloth" appended.
        structData = CommonDataMgr.InitStructPetData(_tran_pet.gameObject,
            Vector3.zero, Vector3.zero, Vector3.one * tablevo.scaleBattle, CMD_Enum.UI_Train_Pet.ToString(),
            tablevo.bundle, tablevo.prefab + "_cloth", ids, ClothMgr.PoseType.LikeAnimal, Enum_Layer.UIPet);

        structData.isLocalRotate = true;
        structData.isCheckCharacterCtr = false;
        // Rebuilds whenever the reference differs. If both are null, the condition is true, so a
        // pet-less entry rebuilds on every call.
        if (m_lastPet == null || (m_lastPet != null && m_lastPet != _data.pet))
        {
            m_lastPet = _data.pet;
            UIHelper.DestroyAllChildren(_tran_pet);
            CommonDataMgr.CreateDog(structData);

        }

        ParamVO ParamVo = DataBase.GetData<ParamVO>("311");
        // The cost is parsed with int.Parse, which throws on non-numeric text. For example, with a
        // cost of 50, 50 cookies pass and 49 fail.
        int feed = int.Parse(ParamVo.functionValue);

        int lastCookie = GameProxy.m_PlayerInfo.playervo.cookie;
        canExcerciseYourPet = ((lastCookie - feed) >= 0) ? true : false;
        _tran_petInfo.FindChild("Name").GetComponent<Text>().text = _data.petName;

        // With no pet, both sex icons are hidden. A sex other than BOY or GIRL leaves the icons
        // unchanged.
        if (data == null)
        {
            _tran_petInfo.FindChild("Sex/Sex_F").gameObject.SetActive(false);
            _tran_petInfo.FindChild("Sex/Sex_M").gameObject.SetActive(false);
        }
        else
        {
            if (data.sex == SEX.BOY)
            {
                _tran_petInfo.FindChild("Sex/Sex_F").gameObject.SetActive(false);
                _tran_petInfo.FindChild("Sex/Sex_M").gameObject.SetActive(true);
            }
            else if (data.sex == SEX.GIRL)
            {
                _tran_petInfo.FindChild("Sex/Sex_M").gameObject.SetActive(false);
                _tran_petInfo.FindChild("Sex/Sex_F").gameObject.SetActive(true);
            }
        }

        if (data != null)
        {
            // An owned pet centers the middle panel. Without one, the panel shifts 157 units right
            // and the property panel, potion button and tip are hidden.
            _train_Mid.localPosition = Vector3.zero;

            UIHelper.SetActive(true, _tran_propertyInfo.gameObject);

            _indexOfPropertyItem = 0;
            updateEach(_data.pet.train_attr.attrs);

            UIHelper.SetActive(true, potionBtn);
            RefreshTrainFeedTip();
        }
        else
        {
            _train_Mid.localPosition = new Vector3(157f, 0, 0);

            UIHelper.SetActive(false, _tran_propertyInfo.gameObject, potionBtn, _potion_Tip);
        }
    }
    #endregion


    public void updateEach(List<TrainAttr.Attr> _attrs)
    {
        // Replaces _data with the proxy's current training pet, so rows come from that VO rather
        // than the one setEachData stored.
        _data = UI_TrainProxy.GetCurTrainPet();
        attrs = _attrs;
        
        // Resets so that rows are written from slot 0.
        _indexOfPropertyItem = 0;
        attrs.ForEach(eachTrainAttr);
    }


    void eachTrainAttr(TrainAttr.Attr attr_train)
    {
        FIGHT_ATTR type_in_fight;
        UI_TrainPetVO vo = _data;

        // Only training attributes that map to a fight type found in the pet's fight list get a
        // row. Others take no slot. For example, with A, B and C where B is unmapped, A goes to
        // slot 0 and C to slot 1.
        if (UI_TrainProxy.dicAttr_train_fight.TryGetValue(attr_train.type, out type_in_fight))
        {
            FightAttr.Attr attr_fight = _data.pet.fight_attr.list.Find(xx => xx.type == type_in_fight);
            if (attr_fight != null)
            {

                if (_perpertyItemList[_indexOfPropertyItem] == null)
                {
                    
                    // Created from the UI_Train_Property template under the grid on first use of a
                    // slot, then reused.
                    _perpertyItemList[_indexOfPropertyItem] = UGUItools.createCompByPrefab<UI_Property_Item>(UI_Train_Property, _tran_propertyInfo_grid.gameObject);
                    _perpertyItemList[_indexOfPropertyItem].execute(attr_train, attr_fight, vo);
                    _indexOfPropertyItem++;
                }
                else
                {
                    _perpertyItemList[_indexOfPropertyItem].execute(attr_train, attr_fight, vo);
                    _indexOfPropertyItem++;
                }
            
            }



        }
    }


    private static GameProxy _gameproxy = null;
    /// <summary>
    /// Fetched lazily and cached in a static field.
    /// </summary>
    private static GameProxy getGameProxy()
    {
        if (_gameproxy == null)
        {
            _gameproxy = Facade.instance.GetProxy(GameCommand.NAME) as GameProxy;
        }
        return _gameproxy;
    }


    private void SetChildLayerMask(Transform tran)
    {
        // GetComponentsInChildren includes the transform itself, so the anchor is relabelled too.
        Transform[] trans = tran.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            t.gameObject.layer = _layerMask;
        }
    }
}
