/*
 * Friend search panel. A user searches by numeric ID or by name through the proxy, and when the
 * proxy raises the FindBack event the panel resets to the first page and lists results four per
 * page. Up and down buttons step through the pages. Showing the panel hides the home UI's side
 * nodes and hiding restores them, and once hidden the panel removes its own command. The FindBack
 * listener is added on awake and removed on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
	public class UI_FindFriend : UI_AniView
	{
		private Transform _inviteBtn;
        private Transform _upBtn;
        private Transform _downBtn;
		private Transform _itemPrefab;
		private InputField _nameField;
		private Transform _nameBtn;
		private InputField _idField;
		private Transform _idBtn;
		private Transform _content;
		private Transform _closeBtn;

        /// <summary>
        /// Zero-based page index into the proxy's result list.
        /// </summary>
        private int _pageIdx = 0;

		private UI_FindFriendProxy _uiFindFriendProxy;
		protected UI_FindFriendProxy TUIFindFriendProxy
		{
			get
			{
				if (_uiFindFriendProxy == null)
					_uiFindFriendProxy = (UI_FindFriendProxy)facade.GetProxy(UI_FindFriendCommand.NAME);
				return _uiFindFriendProxy;
			}
		}

		protected override void DoGameAwake()
		{
			base.DoGameAwake();
            
			_closeBtn = _ui.FindChild("bg/Return");
			_inviteBtn = _ui.FindChild("toggle/Invite");
            _upBtn = _ui.FindChild("UpBtn");
            _downBtn = _ui.FindChild("DownBtn");
			_itemPrefab = _ui.FindChild("ItemPrefab");
			// The item prefab stays inactive and serves only as a template for cloning.
			_itemPrefab.gameObject.SetActive(false);
			_content = _ui.FindChild("Content");
			_nameField = _ui.FindChild("NameField").GetComponent<InputField>();
			_nameBtn = _ui.FindChild("NameBtn");
			_idField = _ui.FindChild("IDField").GetComponent<InputField>();
			_idBtn = _ui.FindChild("IDBtn");

            PrefabInPrefab.GetChild(_upBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("792"),
                    clickEvent = go =>
                    {
                        // Paging up stops at page 0.
                        if (_pageIdx > 0)
                        {
                            _pageIdx -= 1;
                            FillData();
                        }
                    }
                });
            });
            PrefabInPrefab.GetChild(_downBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("793"),
                    clickEvent = go =>
                    {
                        // No bound is checked here, because FillData hides the down button when no
                        // later item exists.
                        _pageIdx += 1;
                        FillData();
                    }
                });
            });

			UGUIEventListener.Get(_idBtn.gameObject).onClick += go =>
			{
				if (string.IsNullOrEmpty(_idField.text))
				{
					MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("794"), null);
				}
				else
				{
                    string v = _idField.text;
                    int l = v.Length;
                    // Only the characters 0 to 9 are accepted, so a sign, space or comma shows an
                    // error message and sends nothing.
                    for (int i = 0; i < l; i++)
                    {
                        if (v[i] < '0' || v[i] > '9')
                        {
                            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1253"), null);
                            return;
                        }
                    }

					TUIFindFriendProxy.DoFind(v);
				}
			};

			UGUIEventListener.Get(_nameBtn.gameObject).onClick += go =>
			{
				if (string.IsNullOrEmpty(_nameField.text))
				{
					MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("795"), null);
				}
				else
				{
					// A name search sends an empty id, which the proxy turns into 0.
					TUIFindFriendProxy.DoFind("", _nameField.text);
				}
			};

			PrefabInPrefab.GetChild(_closeBtn, x =>
			{
				UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
				{
					clickEvent = (go) =>
					{
						TryHide();
					}
				});
			});

			UGUIEventListener.Get(_inviteBtn.gameObject).onClick += go =>
			{
				// The invite tab only shows a message.
				MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33"), null);
			};

			facade.AddEvent(Event_Enum.UIFindFriend_FindBack.ToString(), EventFindBack);

			TranslateStaticLabel();
			TryShow(true, true);
		}

		protected override void GameOnDestroy()
		{
			base.GameOnDestroy();
			facade.RemoveEvent(Event_Enum.UIFindFriend_FindBack.ToString(), EventFindBack);
		}

		public override void InitData(IData data)
		{
			base.InitData(data);
			TryShow(true, true);
		}

		protected override bool BeforeShow(int flag)
		{
			facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, false }));
            // The page buttons stay hidden until FillData has results to page through.
            _upBtn.gameObject.SetActive(false);
            _downBtn.gameObject.SetActive(false);
			return base.BeforeShow(flag);
		}

		protected override void BeforeHide(int flag)
		{
			base.BeforeHide(flag);
			facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, true }));
		}

		protected override void AfterHide(int flag)
		{
			base.AfterHide(flag);
			facade.RemoveCmd(UI_FindFriendCommand.NAME);
		}

		private bool EventFindBack(object[] args)
		{
			FillData(true);
			return true;
		}

        private void FillData(bool isNew = false)
        {
            // A fresh result set always starts again at the first page.
            if (isNew)
                _pageIdx = 0;

            // 逆推起始位置
            int start = 0;
            if (_pageIdx > 0)
            {
                start = _pageIdx * 4;
            }
            // For example, with 10 results on page 2, start is 8 and end is min(11,9)=9, so items
            // 8 and 9 show and the down button hides because 9 is not less than 9.
            int end = Mathf.Min(start + 3, TUIFindFriendProxy._friends.Count - 1);
            
            _upBtn.gameObject.SetActive(_pageIdx > 0);
            _downBtn.gameObject.SetActive(end < TUIFindFriendProxy._friends.Count - 1);

            // The list is cleared before the empty check, so an empty result leaves no items and
            // shows a message, since end (count-1 = -1) is less than start 0.
            UIHelper.DestroyAllChildren(_content);
			if (end < start)
			{
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1254"), null);
				return;
			}
            for (int i = start; i <= end; i++)
            {
                Friend friend = TUIFindFriendProxy._friends[i];
                // Each result becomes a clone of the hidden prefab set to Find mode.
                UI_FriendItem item = UIHelper.CloneT<UI_FriendItem>(_content, _itemPrefab.gameObject);

                item.InitData(new UI_FriendItem.FriendItemData()
                {
                    friend = friend,
                    type = UI_FriendItem.FriendItemType.Find,
                });
            }
        }

		private void TranslateStaticLabel()
		{
			// The label paths are relative to this transform, and both the selected and unselected
			// states of each toggle are translated.
			UIHelper.TranslateStaticLable(base.transform, "804", string.Empty, "UI/toggle/Find/notSelect/Label");
			UIHelper.TranslateStaticLable(base.transform, "804", string.Empty, "UI/toggle/Find/select/Label");
			UIHelper.TranslateStaticLable(base.transform, "791", string.Empty, "UI/toggle/Invite/notSelect/Label");
			UIHelper.TranslateStaticLable(base.transform, "791", string.Empty, "UI/toggle/Invite/select/Label");
			UIHelper.TranslateStaticLable(base.transform, "805", string.Empty, "UI/NameField/Placeholder");
			UIHelper.TranslateStaticLable(base.transform, "806", string.Empty, "UI/IDField/Placeholder");
		}

	}
}
