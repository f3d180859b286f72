/*
 * Provides the mailbox list cell. UI_EmailLayout specialises the generic layout with UI_EmailItem
 * cells bound to EmailItemData, which wraps one proto.Mail. The layout pushes data through
 * TryRefreshUI, which marks the cell dirty. TryFillData writes the texts once GameAwake has run,
 * and the reward icon reloads only when Diff reports a changed icon. A click opens the mail detail
 * through UI_MailDetailMediator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_EmailLayout : JLayoutGroup<UI_EmailItem, UI_EmailItem.EmailItemData>
    {
    }

    public class UI_EmailItem : JLayoutItem
    {
        /// <summary> 剩余时间 </summary>
        private Text _time;
        /// <summary> 来自 </summary>
        private Text _des;
        /// <summary> 标题 </summary>
        private Text _title;
        /// <summary> 未读 </summary>
        private Transform _tip;

        /// <summary> 奖励物品 </summary>
        private Transform _itemIcon;
        /// <summary> 已读UI遮罩 </summary>
        private Transform _mask;

        public class EmailItemData : IJLayoutItemData
        {
            public proto.Mail data;
        }
        private EmailItemData _data;

        private bool _awaked = false;
        /// <summary>
        /// Data can arrive before GameAwake; the dirty flag lets GameAwake fill it later.
        /// </summary>
        bool isDataDirty;

        private ItemDataChange _change = new ItemDataChange();
        public class ItemDataChange
        {
            public bool iconChanged;

            public EmailItemData Diff(EmailItemData oriD, EmailItemData newD)
            {
                // True on the first bind (no previous data) or when the icon value changed.
                iconChanged = (oriD == null || ValDiff(oriD.data.icon, newD.data.icon));
                return newD;
            }
        }

        protected override void GameAwake()
        {
            _time = base.transform.FindChild("Time").GetComponent<Text>();
            _des = base.transform.FindChild("Des").GetComponent<Text>();
            _title = base.transform.FindChild("Title").GetComponent<Text>();
            _tip = base.transform.FindChild("Tip");
            _itemIcon = base.transform.FindChild("Item/Icon");
            _mask = base.transform.FindChild("Mask");
            _mask.gameObject.SetActive(false);
            // Clicking anywhere on the cell opens the detail view, with the click sound.
            UGUIBtnListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClicked += OnClickEmailItem;
            _awaked = true;
            TryFillData();
        }

        protected override void GameStart()
        {
        }
        protected override void GameUpdate()
        {
        }
        protected override void GameOnDestroy()
        {
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            // Diff updates _change.iconChanged for the new data before the cell is filled.
            _data = _change.Diff(_data, data as EmailItemData);
            isDataDirty = true;
            TryFillData();
        }

        void TryFillData()
        {
            if (!_awaked || !isDataDirty) return;
            _time.text = ConvertDataMgr.GetTextByID("1333", UIHelper.BuildReplaceContent(GetRemainDay()));
            _des.text = ConvertDataMgr.GetTextByID("1334", UIHelper.BuildReplaceContent(UIHelper.AnalysisMailText(_data.data.from)));
            _title.text = UIHelper.AnalysisMailText(_data.data.title);
            _tip.gameObject.SetActive(!_data.data.read);
            _mask.gameObject.SetActive(_data.data.read == true);
            // Icon 0 is looked up as 1. The first ResVO lookup uses the icon and the second uses
            // that record's id.
            if (_change.iconChanged)
            {
                uint _icon = _data.data.icon;
                if(_icon == 0) _icon = 1;
                var _flowItem = DataBase.GetData<ResVO>(_icon.ToString());
                if (_flowItem != null)
                {
                    var _item = DataBase.GetData<ResVO>(_flowItem.id.ToString());
                    if (_item != null)
                    {
                        // When enumType equals 500000 the cell loads prefab2 from the bundle;
                        // otherwise it loads prefab1.
                        if (_item.enumType == 500000)
                        {
                            UGUItools.LoadAssetByAssetBundle<GameObject>(_item.bundle, _item.prefab2, delegate (GameObject obj)
                            {
                                UIHelper.CloneGo(_itemIcon, obj, 1, true);
                            });
                        }
                        else
                        {
                            UGUItools.LoadAssetByAssetBundle<GameObject>(_item.bundle, _item.prefab1, delegate (GameObject obj)
                            {
                                UIHelper.CloneGo(_itemIcon, obj, 1, true);
                            });
                        }
                    }
                }
            }
            isDataDirty = false;
        }
        void OnClickEmailItem(GameObject go)
        {
            // Passes the whole item data, including its proto.Mail, to the detail mediator.
            UI_MailDetailMediator.DoRegister(_data);
        }

        /// <summary>
        /// Counts whole days since the mail time, takes them from 7 and clamps the result to 0..7.
        /// Example: 200000 s have passed, so 2 days and 5 remain. For a future time of -100000 s, 7
        /// - (-1) = 8, which is clamped to 7.
        /// </summary>
        int GetRemainDay()
        {
            long _passed = GameProxy.ServerTimestamp - _data.data.time;
            int _leftDays = 7 - (int)(_passed / 86400L);
            _leftDays = Mathf.Clamp(_leftDays, 0, 7);
            return _leftDays;
        }
    }
}
