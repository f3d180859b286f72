/*
 * One entry in the theme picker. An EMPTY_ID item shows a placeholder that offers to open the home
 * shop, while any other id shows the theme's background, icon, title and tip from its ResVO, plus
 * a use button or a grey in-use button depending on whether it is the player's current theme.
 * RefreshData needs both GameAwake and InitData to have run, and whichever comes second fills the
 * item, so their order does not matter. Every item listens for the theme-set response and updates
 * its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_ThemeItem : ViewBasic
    {
        /// <summary>
        /// Id 1 marks the placeholder; an item with this id never sends a theme request.
        /// </summary>
        public const uint EMPTY_ID = 1;

        public class ThemeItemInitData : IData
        {
            public uint id;
        }
        
        private Transform _empty;
        private Transform _notEmpty;
        private Transform _itemBG;
        private Transform _itemParent;
        private Text _titleTex;
        private Text _tipTex;
        private Transform _useBtn;
        private Transform _grayBtn;

        private ThemeItemInitData _data;
        /// <summary>
        /// Set by InitData; together with _awaked it gates RefreshData.
        /// </summary>
        private bool _inited;
        private bool _awaked;

        protected override void GameAwake()
        {
            _empty = transform.FindChild("empty");
            _notEmpty = transform.FindChild("notEmpty");
            _itemBG = transform.FindChild("notEmpty/BG");
            _itemParent = transform.FindChild("notEmpty/itemParent");
            _titleTex = transform.FindChild("notEmpty/title/titleTex").GetComponent<Text>();
            _tipTex = transform.FindChild("notEmpty/Text").GetComponent<Text>();
            _useBtn = transform.FindChild("notEmpty/BtnGreen");
            _grayBtn = transform.FindChild("notEmpty/BtnGray");

            UGUIBtnListener.Get(_empty.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClicked += OnClickSelf;
            PrefabInPrefab.GetChild(_useBtn,x =>
            {
                x.FillCommonBtn(new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID("968"),
                    clickEvent = OnClickUseTheme,
                });
            });
            PrefabInPrefab.GetChild(_grayBtn,x =>
            {
                x.FillCommonBtn(new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID("976"),
                });
            });

            facade.AddEvent(Event_Enum.HomeTheme_UseThemeRsp.ToString(), EventUseThemeRsp);
            
            _awaked = true;
            RefreshData();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as ThemeItemInitData;
            _inited = true;
            RefreshData();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.HomeTheme_UseThemeRsp.ToString(), EventUseThemeRsp);
        }

        private void OnClickUseTheme(GameObject go)
        {
            // No request is sent for the placeholder or for the theme already in use.
            if (_data.id == EMPTY_ID || GameProxy.m_PlayerInfo.playervo.theme == _data.id)
            {
                return;
            }
            
            new C2S_SCENE_THEME_SET_REQ().execute(new C2S_SCENE_THEME_SET_REQ.SceneThemeSetReqData
            {
                id = _data.id,
            });
        }

        private void OnClickSelf(GameObject go)
        {
            // Only the placeholder reacts to clicks; theme items use their buttons.
            if (_data.id != EMPTY_ID)
            {
                return;
            }
            
            // Confirming the prompt runs ConfirmToShop.
            MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("979"),ConfirmToShop);
        }

        private bool EventUseThemeRsp(object[] args)
        {
            // The placeholder has no use buttons to update.
            if (_data.id == EMPTY_ID)
            {
                return true;
            }

            RefreshUseState();

            return true;
        }

        private void RefreshUseState()
        {
            // Exactly one of the two buttons is visible: grey for the current theme, green for
            // every other.
            _grayBtn.gameObject.SetActive(_data.id == GameProxy.m_PlayerInfo.playervo.theme);
            _useBtn.gameObject.SetActive(!(_data.id == GameProxy.m_PlayerInfo.playervo.theme));
        }
        
        private void RefreshData()
        {
            if (!_inited || !_awaked)
            {
                return;
            }
            
            if (_data == null)
            {
                return;
            }

            if (_data.id == EMPTY_ID)
            {
                _notEmpty.gameObject.SetActive(false);
                _empty.gameObject.SetActive(true);
            }
            else
            {
                _notEmpty.gameObject.SetActive(true);
                _empty.gameObject.SetActive(false);

                // The ResVO is keyed by the theme id; prefab2 becomes the background and prefab1
                // the item, each cloned in its load callback.
                ResVO vo = DataBase.GetData<ResVO>(_data.id.ToString());
                if (vo != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab2,
                        delegate (GameObject obj)
                        {
                            UIHelper.CloneGo(_itemBG, obj);
                        }
                    );
                    UGUItools.LoadAssetByAssetBundle<GameObject>(vo.bundle, vo.prefab1,
                        delegate (GameObject obj)
                        {
                            UIHelper.CloneGo(_itemParent, obj);
                        }
                    );

                    _tipTex.text = ConvertDataMgr.GetTextByID(vo.name1.ToString());
                    _titleTex.text = ConvertDataMgr.GetTextByID(vo.name.ToString());
                }

                RefreshUseState();
            }
        }

        private void ConfirmToShop()
        {
            // The picker is closed through HomeTheme_Exit before the shop opens.
            facade.DispatchEvent(new GameEvent(Event_Enum.HomeTheme_Exit.ToString()));

            // 进入装修商店
            var enterData = new EnterShopData();
            enterData.enter_type = Enum_ShopType.HomeShop;
            CommonDataMgr.ToShop(enterData);
        }
    }
}
