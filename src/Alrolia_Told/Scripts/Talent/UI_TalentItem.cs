/*
 * Shows one talent in the pack grid: its icon, star rating and percentage value. Clicking a cell
 * highlights it and sends its data through Talent_ShowItemDetail to the detail popup. When the
 * popup closes it fires Talent_HideItemSelect, which clears the highlight on every cell. Filling
 * waits until both GameAwake and InitData have run.
 */
using UnityEngine;
using proto;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 仓库界面条目
    /// </summary>
    public class UI_TalentItem : ViewBasic
    {
        #region data
        public class TalentItemData:IData
        {
            public proto.Talent talent;
        }
        #endregion
        #region member
        private Transform _icon;
        private Transform _star;
        private Transform _select;
        private Text _text;
        #endregion
        private TalentItemData _data;
        /// <summary>
        /// These two flags gate TryWork, so it runs only once both GameAwake and InitData have
        /// happened, in either order.
        /// </summary>
        private bool _awaked;private bool _inited;
        #region proxy
        private UI_TalentProxy _talentProxy;
        private UI_TalentProxy TTalentProxy
        {
            get
            {
                if (_talentProxy == null)
                {
                    _talentProxy = (UI_TalentProxy)facade.GetProxy(UI_TalentCommand.NAME);
                }
                return _talentProxy;
            }
        }
        #endregion
        #region lifeCircle
        protected override void GameAwake()
        {
            _icon = transform.FindChild("icon");
            _select = transform.FindChild("select");
            _star=transform.FindChild("Star");
            _text = transform.FindChild("NUM/Text").GetComponent<Text>();
            _select.gameObject.SetActive(false);
            UGUIBtnListener listener = UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString());
            // The highlight set here stays on until the detail popup closes and fires
            // Talent_HideItemSelect.
            listener.onClicked += delegate (GameObject go) {
                _select.gameObject.SetActive(true);
                facade.DispatchEvent(new GameEvent(Event_Enum.Talent_ShowItemDetail.ToString(),_data));
            };
            facade.AddEvent(Event_Enum.Talent_HideItemSelect.ToString(),EventHideItemSelect);
            _awaked = true;
            TryWork();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as TalentItemData;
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
            facade.RemoveEvent(Event_Enum.Talent_HideItemSelect.ToString(), EventHideItemSelect);
        }
        #endregion
        private void TryWork()
        {
            if (!_awaked || !_inited) { return; }
            ResVO petVo = DataBase.GetData<ResVO>(_data.talent.base_id.ToString());
            // The icon loads only when the resource entry names both a bundle and a prefab. Stars
            // and value text are set either way.
            if (petVo != null && !string.IsNullOrEmpty(petVo.bundle) && !string.IsNullOrEmpty(petVo.prefab1))
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(petVo.bundle, petVo.prefab1, delegate (GameObject obj)
                {
                    UIHelper.CloneGo(_icon, obj, 1, true, false, true);
                });
            }
            UIHelper.SetItemStars(_star, CommonDataMgr.CalTalentStar(_data.talent.base_id, _data.talent.val), UIHelper.Enum_StarUseType.Normal);
            // The value is shown as a percentage, so val 12 becomes "12%".
            _text.text = string.Format("{0}%", _data.talent.val);
        }

        private bool EventHideItemSelect(object[] args)
        {
            // this!=null uses Unity's destroyed-object check, so a cell whose object has been
            // destroyed is skipped.
            if (this!=null&&_select!=null)
            {
                _select.gameObject.SetActive(false);
            }
            return true;
        }
    }
}
