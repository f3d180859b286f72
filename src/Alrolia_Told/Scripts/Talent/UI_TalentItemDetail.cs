/*
 * Popup for one talent item in the pack. It hides itself on awake and opens when
 * Talent_ShowItemDetail delivers a cell's data, then fills its icon, name, stars and value. The
 * use button passes a diamond cost to JudgeMoney; that cost depends on whether the proxy's current
 * slot already holds a talent, and its callback applies the item through the proxy. Delete sends a
 * break request for the talent's id. Every close, from a button or from the mask, fires
 * Talent_HideItemSelect so the cells drop their highlight.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_TalentItemDetail : ViewBasic
    {
        #region member
        private Transform m_Mask;
        private Transform m_Content;
        private Transform m_CloseBtn;
        private Text _name;
        private Text _des;
        private Text _desAdd;
        private Transform _icon;
        private Transform _Star;
        private Transform _useBtn;
        private Transform _delete;
        #endregion
        #region anim
        private Animator _uiAnim;
        private bool _isShow;
        #endregion
        private UI_TalentItem.TalentItemData _data;
        /// <summary>
        /// The diamond cost shown on the use button and passed to JudgeMoney. It is 0 when the
        /// current slot is empty and 5 when the slot holds a talent.
        /// </summary>
        private int _replaceMoney;
        private UI_TalentProxy _talentProxy;
        private UI_TalentProxy TTalentProxy
        {
            get
            {
                if (_talentProxy==null)
                {
                    _talentProxy=(UI_TalentProxy)facade.GetProxy(UI_TalentCommand.NAME);
                }
                return _talentProxy;
            }
        }

        protected override void GameAwake()
        {
            _uiAnim = transform.GetComponent<Animator>();
            m_Mask = transform.FindChild("Mask");
            m_Content = transform.FindChild("UI/Content");
            _name=m_Content.FindChild("Name").GetComponent<Text>();
            _icon = m_Content.FindChild("talentPrefab/icon");
            _Star = m_Content.FindChild("talentPrefab/Star");
            m_CloseBtn = m_Content.FindChild("CloseBtn");
            _des = m_Content.FindChild("Text1").GetComponent<Text>();
            _desAdd = m_Content.FindChild("Text2").GetComponent<Text>();
            _useBtn = m_Content.FindChild("useBtn");
            _delete = m_Content.FindChild("delete");
            PrefabInPrefab.GetChild(_delete, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { text=ConvertDataMgr.GetTextByID("989"),clickEvent = OnClickDelete });
            });
            PrefabInPrefab.GetChild(_useBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { num="0",text=ConvertDataMgr.GetTextByID("990"),clickEvent=OnClickUse,iconID="3"});
            });
            PrefabInPrefab.GetChild(m_CloseBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { clickEvent=OnClickExit});
            });
            UGUIEventListener Mask_listener = UGUIEventListener.Get(m_Mask.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true);
            Mask_listener.onClick += OnClickExit;
            facade.AddEvent(Event_Enum.Talent_ShowItemDetail.ToString(),EventShowItemDetail);
            TranslateStaticLabel();
            // Starts hidden; EventShowItemDetail is the only place that shows it.
            gameObject.SetActive(false);
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.Talent_ShowItemDetail.ToString(), EventShowItemDetail);
        }

        private void OnClickExit(GameObject go)
        {
            // A second close is ignored. Both the animated path and the immediate path end by
            // firing Talent_HideItemSelect.
            if (!_isShow) { return; }
            _isShow = false;
            if (_uiAnim != null && _uiAnim.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else
            {
                gameObject.SetActive(false);
                facade.DispatchEvent(new GameEvent(Event_Enum.Talent_HideItemSelect.ToString()));
            }
        }

        private System.Collections.IEnumerator IE_DelayHide()
        {
            _uiAnim.SetTrigger("close");
            yield return new WaitForSeconds(0.2f);
            gameObject.SetActive(false);
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_HideItemSelect.ToString()));
        }

        private void OnClickDelete(GameObject go)
        {
            // Sends a break request for this talent's id when data is set, then closes in either
            // case.
            if (!_isShow) { return; }
            if (_data != null)
            {
                C2S_BREAK_TALENT_REQ req = new C2S_BREAK_TALENT_REQ();
                req.execute(new C2S_BREAK_TALENT_REQ.BreakTalentReqData { id=_data.talent.id});
            }
            OnClickExit(null);
        }

        private void OnClickUse(GameObject go)
        {
            if (!_isShow) { return; }
            // Hands the cost to JudgeMoney together with a callback that applies the item and
            // closes the popup; JudgeMoney decides whether that callback runs.
            ConvertDataMgr.JudgeMoney(ConvertDataMgr.MoneyType.Diamond, _replaceMoney, delegate ()
            {
                TTalentProxy.UseOneTalentItem(_data);
                OnClickExit(null);
            });
        }

        private bool EventShowItemDetail(object[] args)
        {
            if (args==null||args.Length!=1)
            {
                return true;
            }
            _data = (UI_TalentItem.TalentItemData)args[0];
            // Moves the popup to the end of its parent's children so it draws above its siblings.
            transform.SetAsLastSibling();
            _isShow = true;
            gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            FillData();
            return true;
        }

        private void FillData()
        {
            proto.Pet.TalentSlot curSlot = TTalentProxy.GetTalentSlotByIdx(TTalentProxy.CurIdx);
            // A missing slot, a missing talent or talent id 0 all count as an empty slot, so
            // equipping costs 0. Replacing an equipped talent shows 5.
            if (curSlot==null||curSlot.talent==null||curSlot.talent.id==0)
            {
                _replaceMoney = 0;
            }
            else
            {
                _replaceMoney = 5;
            }
            PrefabInPrefab.GetChild(_useBtn, delegate (GameObject x)
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { num = _replaceMoney.ToString() });
            });
            // Name and description come from the resource entry for base_id. When that entry is
            // missing, they keep the previous item's text.
            ResVO petVo = DataBase.GetData<ResVO>(_data.talent.base_id.ToString());
            if (petVo!=null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(petVo.bundle, petVo.prefab1, delegate (GameObject obj)
                {
                    UIHelper.CloneGo(_icon, obj, 1, true, false, true);
                });
                _name.text = string.Format("{0}", ConvertDataMgr.GetTextByID(petVo.name.ToString()));
                _des.text = ConvertDataMgr.GetTextByID("1014", ConvertDataMgr.GetTextByID(petVo.name.ToString()));
            }
            UIHelper.SetItemStars(_Star, CommonDataMgr.CalTalentStar(_data.talent.base_id, _data.talent.val), UIHelper.Enum_StarUseType.Normal);
            // The value is shown as a bonus, so val 8 gives "+8%".
            _desAdd.text = string.Format("+{0}%", _data.talent.val);
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "991", "UI/Content/Text");
        }
    }
}
