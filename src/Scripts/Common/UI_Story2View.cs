/*
 * Drives the pet-choice and naming screen of the second story sequence. GameAwake caches the child
 * controls, hooks the OK and skip buttons, filters name input and subscribes to the show, start
 * and select events, while the command calls Ready. TryWork acts only after both of these, in
 * either order, and then starts the story or skips it. The show-UI event builds pet heads from the
 * Story2Proxy pet config. Selecting a pet refills the name field and reveals its info panel after
 * a delay. OK checks the name, sends the pet creation request and switches to the home view.
 */
using UnityEngine;
using System;
using System.Collections;
using AssetBundles;
using proto;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_Story2 : ViewBasic
    {
        #region 控件
        private Transform _select;
        private Transform _petPrefab;
        private Transform _petsNode;
        private Transform _flag;

        private Transform _setName;
        private Transform _ok;
        private InputField _inName;

        /// <summary>
        /// One info panel per pet config entry, at the same index as _petConfig; the six slots
        /// match the 0 to 5 random pick in EventShowUI.
        /// </summary>
        private Transform[] _petInfos = new Transform[6];

        private Transform _mask ;
        private Transform m_OverBtn;
        #endregion
        private bool _inited;//页面资源加载好了
        /// <summary>
        /// Set by Ready; TryWork needs both this and _inited before it does anything.
        /// </summary>
        private bool _ready;
        /// <summary>
        /// Set once OK passes validation, so later OK clicks return at once and the request goes
        /// out only one time.
        /// </summary>
        private bool _isSelected;
        protected override void GameAwake()
        {
            _select = transform.FindChild("Select");
            _select.gameObject.SetActive(false);

            _petPrefab = _select.FindChild("PetPrefab");
            _petPrefab.gameObject.SetActive(false);

            _petsNode = _select.FindChild("Pets");

            _flag = _select.FindChild("Flag");
            _flag.gameObject.SetActive(false);

            _setName = transform.FindChild("SetName");

            _setName.gameObject.SetActive(false);
            _ok = _setName.FindChild("OK");
            UGUIEventListener.Get(_ok.gameObject, Enum_SoundEffect_UI.xuanzhong.ToString()).onClick += OnClickOK;

            _inName = _setName.FindChild("InName").GetComponent<InputField>();

            // When the chat word filter is installed, each edit is passed through it and the field
            // text is replaced with the filtered result.
            _inName.onValueChanged.AddListener((str) =>
            {
                if (ChatBase.WordFilter.FilterFn != null)
                    _inName.text = ChatBase.WordFilter.FilterFn(_inName.text);
            });

            m_OverBtn = transform.FindChild("Over");
            m_OverBtn.transform.FindChild("Text").GetComponent<Text>().text = ConvertDataMgr.GetTextByID("2066");

            UGUIEventListener.Get(m_OverBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += (go) =>
            {
                m_OverBtn.gameObject.SetActive(false);
                ToSkip();
            };

            // The skip button is shown only while skipping is off; when skipping is on, TryWork
            // dispatches the skip event by itself.
            m_OverBtn.gameObject.SetActive(!GameProxy.IsSkipStory);

            for (int i = 0; i < TStoryProxy._petConfig.Count; i++)
            {
                // Panel names count from 1, so a pet with posID 0 uses child p1Info and posID 5
                // uses p6Info.
                _petInfos[i] = _setName.FindChild(String.Format("p{0}Info", TStoryProxy._petConfig[i].posID + 1));
                _petInfos[i].gameObject.SetActive(false);
            }

            _mask = transform.FindChild("Mask");
            _mask.gameObject.SetActive(true);
            //添加消息监听事件
            facade.AddEvent(Event_Enum.UIStory2_ShowUI.ToString(), EventShowUI);
  
            facade.AddEvent(Event_Enum.Story2_Start.ToString(), EventStart);
            facade.AddEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);
            // The view stays hidden until TryWork activates it.
            gameObject.SetActive(false);
            _isSelected = false;

            // Being the first sibling, it is drawn behind the other canvas children.
            transform.SetAsFirstSibling();

            TranslateStaticLabel();
            // _inited is set last, so this TryWork call goes on only if Ready has already run;
            // otherwise the later Ready call does the work.
            _inited = true;
            TryWork();
        }

        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            //移除消息监听
            facade.RemoveEvent(Event_Enum.UIStory2_ShowUI.ToString(), EventShowUI);
            facade.RemoveEvent(Event_Enum.Story2_Start.ToString(), EventStart);
            facade.RemoveEvent(Event_Enum.UIStory2_SelectOne.ToString(), EventSelectOne);
        }

        /// <summary>
        /// Whichever of GameAwake or Ready finishes second gets past both checks. It then activates
        /// the view and dispatches either the start event or, when skipping is set, the skip event.
        /// </summary>
        private void TryWork()
        {
            if (!_inited)
                return;
            if (!_ready)
                return;

            gameObject.SetActive(true);

            if (!GameProxy.IsSkipStory)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Story2_Start.ToString()));
            }
            else
            {
                ToSkip();
            }
        }

        public void Ready()
        {
            _ready = true;
            TryWork();

        }

        #region 控制

        /// <summary>
        /// Real time recorded when the start event arrives.
        /// </summary>
        private float _startTime;

        private void UpdateCtr()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                OnClickExit(null);
            }
            if (Input.GetKeyDown(KeyCode.N))
            {
                DebugTool.LogOrange("time=" + (Time.realtimeSinceStartup - _startTime));
            }
        }

        /// <summary>
        /// Used by both the skip button and TryWork when skipping is already set.
        /// </summary>
        private void ToSkip()
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Story2_Skip.ToString()));
        }
        #endregion

        #region 事件

        private bool EventStart(object[] args)
        {
            _startTime = Time.realtimeSinceStartup;
            return true;
        }

        /// <summary>
        /// Hides the skip button, shows the naming and selection panels and preselects a random
        /// pet. It then rebuilds one head per config entry from the hidden prefab, and each head
        /// gets its index, its pet id and the shared selection flag.
        /// </summary>
        private bool EventShowUI(object[] args)
        {
            m_OverBtn.gameObject.SetActive(false);

            gameObject.SetActive(true);
            _setName.gameObject.SetActive(true);
            _select.gameObject.SetActive(true);
            // Random.Range with int arguments excludes the upper bound, so the index is 0 to 5.
            TStoryProxy.SelectOnePet(UnityEngine.Random.Range(0, 6));
            // Old heads are cleared first, so a repeated show event does not stack duplicates.
            UIHelper.DestroyAllChildren(_petsNode);
            for (int i = 0; i < TStoryProxy._petConfig.Count; i++)
            {
                UI_Story2PetHead item = UIHelper.CloneT<UI_Story2PetHead>(_petsNode, _petPrefab.gameObject);
                UI_Story2PetHead.Story2PetHeadInitData data = new UI_Story2PetHead.Story2PetHeadInitData();
                data.idx = i;
                data.petID = TStoryProxy._petConfig[i].petID;
                data._flag = _flag;
                item.InitData(data);
            }
     
            return true;
        }

        /// <summary>
        /// An empty name shows message 591. A length below 4 or above 8, as counted by
        /// GetChineseEnglishLength, shows message 592: a count of 3 is rejected and 4 through 8
        /// pass.
        /// </summary>
        private void OnClickOK(GameObject go)
        {
            if (_isSelected)
                return;
            if (String.IsNullOrEmpty(_inName.text))
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("591"));
                return;
            }
            int len = UIHelper.GetChineseEnglishLength(_inName.text);
            if (len < 4 || len > 8)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("592"));
                return;
            }

            // The flag is set before the request goes out, so a second click cannot send a second
            // request.
            _isSelected = true;
            // Sends the pet id at the current selection index together with the typed name.
            new C2S_INIT_PET_REQ().execute(new C2S_INIT_PET_REQ.InitPetReqData()
            {
                id = TStoryProxy._petConfig[TStoryProxy._curPetIdx].petID,
                name = _inName.text
            });

            Story2Proxy.ReadyRegisterPetShow = true;

            GameGuiderMediator.MarkGuider(-1, "10010", true);

            OnClickExit(null);
        }

        //选中某个宠物后隐藏上一个宠物的信息
        private bool EventSelectOne(object[] args)
        {
            // Refills the name field with CheckPetName's result for the newly selected pet, given
            // an empty name.
            _inName.text = ConvertDataMgr.CheckPetName(TStoryProxy._petConfig[TStoryProxy._curPetIdx].petID, string.Empty);
            // A _lastPetIdx of -1 means no earlier selection, so there is no panel to hide.
            if (TStoryProxy._lastPetIdx != -1)
            {
                _petInfos[TStoryProxy._lastPetIdx].gameObject.SetActive(false);
            }

            // Restarting by name cancels any pending reveal, so quick reselections show only the
            // latest pet's panel, one second after the last pick.
            this.StopCoroutine("IE_DelayShow");
            this.StartCoroutine("IE_DelayShow");
            return true;

        }

        /// <summary>
        /// 设置UI摄像机的渲染层，切换为家园
        /// </summary>
        private void OnClickExit(GameObject go)
        {
            // The enum hash codes are the enum values themselves, used as layer numbers, so the
            // camera renders the UI, UIPet and PetShadow layers.
            BundleKit.ui_camera.cullingMask = UIHelper.MakeLayerMask(new int[] { Enum_Layer.UI.GetHashCode(), Enum_Layer.UIPet.GetHashCode(),
                     Enum_Layer.PetShadow.GetHashCode()}, false);

            HomeMediator.DoRegister();
        }

        /// <summary>
        /// _curPetIdx is read after the wait, so the panel shown is that of whichever pet is
        /// selected when the second ends.
        /// </summary>
        private System.Collections.IEnumerator IE_DelayShow()
        {
            yield return new WaitForSeconds(1.0f);
            _petInfos[TStoryProxy._curPetIdx].gameObject.SetActive(true);
        }
        #endregion


        private Story2Proxy _storyProxy;
        /// <summary>
        /// Looked up from the facade under Story2Command's name on first use and then cached; every
        /// pet config and selection index in this view comes from it.
        /// </summary>
        private Story2Proxy TStoryProxy
        {
            get
            {
                if (_storyProxy == null)
                {
                    _storyProxy = (Story2Proxy)facade.GetProxy(Story2Command.NAME);
                }
                return _storyProxy;
            }
        }

        private UI_Story2Proxy _uiStoryProxy;
        private UI_Story2Proxy TUIStoryProxy
        {
            get
            {
                if (_uiStoryProxy == null)
                {
                    _uiStoryProxy = (UI_Story2Proxy)facade.GetProxy(UI_Story2Command.NAME);
                }
                return _uiStoryProxy;
            }
        }

        /// <summary>
        /// Fills static labels with localized text by id at the given child paths; some ids fill
        /// more than one path.
        /// </summary>
        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(this.transform, "588", string.Empty, "Select/Tip/Text");
            UIHelper.TranslateStaticLable(this.transform, "589", string.Empty, "SetName/InName/Placeholder");
            UIHelper.TranslateStaticLable(this.transform, "590", string.Empty, "SetName/InName/Text1");
            UIHelper.TranslateStaticLable(this.transform, "593", string.Empty, "SetName/p5Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "594", string.Empty, "SetName/p1Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "595", string.Empty, "SetName/p2Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "596", string.Empty, "SetName/p3Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "597", string.Empty, "SetName/p4Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "598", string.Empty, "SetName/p6Info/Text");
            UIHelper.TranslateStaticLable(this.transform, "599", string.Empty, "Roomtext/zimu/Text");
            UIHelper.TranslateStaticLable(this.transform, "599", string.Empty, "Roomtext/zimu/Text (1)");
            UIHelper.TranslateStaticLable(this.transform, "600", string.Empty, "Roomtext/zimu/Text (3)");
            UIHelper.TranslateStaticLable(this.transform, "930", string.Empty, "Roomtext/zimu/Text (2)");
            UIHelper.TranslateStaticLable(this.transform, "931", string.Empty, "Roomtext/zimu/Text (4)");
            UIHelper.TranslateStaticLable(this.transform, "932", string.Empty, "pettext/pet003/Text (4)");
            UIHelper.TranslateStaticLable(this.transform, "933", string.Empty, "pettext/pet004/Text (1)");
            UIHelper.TranslateStaticLable(this.transform, "950", string.Empty, "pettext/pet001/Text (2)");
            UIHelper.TranslateStaticLable(this.transform, "951", string.Empty, "pettext/pet005/Text (3)");
            UIHelper.TranslateStaticLable(this.transform, "952", string.Empty, "pettext/pet003/Text 4");
            UIHelper.TranslateStaticLable(this.transform, "952", string.Empty, "pettext/pet001/Text2");
            UIHelper.TranslateStaticLable(this.transform, "952", string.Empty, "pettext/pet005/Text3");
            UIHelper.TranslateStaticLable(this.transform, "952", string.Empty, "pettext/pet004/Text5");
            UIHelper.TranslateStaticLable(this.transform, "953", string.Empty, "pettext/pet002/Text (5)");
            UIHelper.TranslateStaticLable(this.transform, "954", string.Empty, "pettext/pet004/Text");
            UIHelper.TranslateStaticLable(this.transform, "955", string.Empty, "Roomtext/zimu/Text (6)");
            UIHelper.TranslateStaticLable(this.transform, "956", string.Empty, "Cartext/text");
            UIHelper.TranslateStaticLable(this.transform, "957", string.Empty, "pettext/pet002/Text");
            UIHelper.TranslateStaticLable(this.transform, "958", string.Empty, "pettext/pet003/Text");
            UIHelper.TranslateStaticLable(this.transform, "959", string.Empty, "pettext/pet001/Text");
            UIHelper.TranslateStaticLable(this.transform, "960", string.Empty, "pettext/pet005/Text");
        }
    }
}
