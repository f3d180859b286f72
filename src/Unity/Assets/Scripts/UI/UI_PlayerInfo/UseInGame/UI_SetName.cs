/*
 * Naming flow for the player or a pet. The command stores the SetNameData from the event in its
 * proxy, loads the view from the UI bundle on first use and hands the proxy to the mediator. The
 * mediator fills the view and passes the typed name through the proxy's checks on OK. On the
 * matching rename event it removes the command and runs the callback. A player's first naming also
 * replays the login event, so the post-login flow continues.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 起名 (玩家名字或宠物名字): 数据为 UI_SetNameProxy.SetNameData
    /// </summary>
    public class UI_SetNameCommand : CommandBasic
    {
        private UI_SetName _view;

        public static string NAME { get { return CMD_Enum.UI_SetName.ToString(); } }

        public override void OnCreate()
        {
            proxy = new UI_SetNameProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            object[] args = (object[])evt.GetValue();
            // A missing or empty argument array leaves the screen unchanged.
            if (args == null || args.Length < 1)
            {
                return;
            }
            // The data is stored before the view exists, so the asynchronous load callback hands
            // the mediator the current data.
            proxy.data = (UI_SetNameProxy.SetNameData)args[0];
            if (_view == null)
            {
                // Only the first execute creates the view and mediator; later executes reuse them
                // and just refill the view.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_SetName", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_UP);
                    _view = UGUItools.addCompTo<UI_SetName>(go);
                    mediator = new UI_SetNameMediator(_view, NAME);
                    mediator.execute(proxy);
                });
            }
            else
            {
                mediator.execute(proxy);
            }
        }
    }

    public class UI_SetNameProxy : ProxyBasic
    {
        public enum SetNameType
        {
            Player,
            Pet,
        }

        public class SetNameData : IData
        {
            public string oldName;
            public uint petID;
            public SetNameType type;
            /// <summary> 起名成功后调用, 参数为宠物 id (玩家名字时为 0) </summary>
            public CallFn<uint> callback;
        }

        public UI_SetNameProxy(string NAME) : base(NAME)
        {
        }

        /// <summary>
        /// Null when the stored data is not a SetNameData.
        /// </summary>
        public SetNameData nameData { get { return data as SetNameData; } }

        /// <summary>
        /// 名字合规时发出起名请求, 否则提示原因; 名字没变时返回 false 不发请求
        /// </summary>
        public bool SendName(string name)
        {
            // Filtering runs first, so the empty and length checks apply to the filtered text.
            if (ChatBase.WordFilter.FilterFn != null)
            {
                name = ChatBase.WordFilter.FilterFn(name);
            }
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("591"));
                // Returning true tells OnClickOk not to close, so the player can edit the name
                // after the message.
                return true;
            }
            int len = UIHelper.GetChineseEnglishLength(name);
            // Accepts lengths 4 through 8 as counted by GetChineseEnglishLength; any other length
            // shows a message and keeps the screen open.
            if (len < 4 || len > 8)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("592"));
                return true;
            }
            if (name == nameData.oldName)
            {
                // False makes OnClickOk close the screen without sending a request.
                return false;
            }
            if (nameData.type == SetNameType.Player)
            {
                new C2S_SET_PLAYER_NICKNAME_REQ_rqst().execute(new C2S_SET_PLAYER_NICKNAME_REQ_rqst.SetPlayerNicknameReqData { nick_name = name });
            }
            else
            {
                new C2S_RENAME_PET_REQ().execute(new C2S_RENAME_PET_REQ.RenamePetReqData { id = nameData.petID, name = name });
            }
            // True here means a request went out; the screen stays open until the rename event
            // arrives.
            return true;
        }
    }

    /// <summary>
    /// 起名界面的中介: 确定发请求, 起名成功 (玩家: PlayerInfo_PlayerRenameOK, 宠物: YardCloth_RenameRsp) 后关闭并回调;
    /// 登录后首次起名的, 带着新名字继续登录后的跳转
    /// </summary>
    public class UI_SetNameMediator : MediatorBasic
    {
        private UI_SetName _view;
        /// <summary>
        /// Set by execute, and the handlers below read it, so execute must run before any OK click
        /// or rename event.
        /// </summary>
        private UI_SetNameProxy _proxy;

        public UI_SetNameMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_SetName;
            isWindow = true;
            UGUIEventListener.Get(_view.okBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickOk;
            UGUIEventListener.Get(_view.closeBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => Close();
            facade.AddEvent(Event_Enum.PlayerInfo_PlayerRenameOK.ToString(), EventPlayerRenameOK);
            facade.AddEvent(Event_Enum.YardCloth_RenameRsp.ToString(), EventPetRenameRsp);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.PlayerInfo_PlayerRenameOK.ToString(), EventPlayerRenameOK);
            facade.RemoveEvent(Event_Enum.YardCloth_RenameRsp.ToString(), EventPetRenameRsp);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        public override void execute(IProxy proxy)
        {
            _proxy = (UI_SetNameProxy)proxy;
            _view.Work(_proxy.nameData);
        }

        private void OnClickOk(GameObject go)
        {
            if (!_proxy.SendName(_view.nameInput.text))
            {
                Close();
            }
        }

        private bool EventPlayerRenameOK(object[] args)
        {
            UI_SetNameProxy.SetNameData data = _proxy.nameData;
            // Player rename events are ignored while the screen is naming a pet.
            if (data.type != UI_SetNameProxy.SetNameType.Player)
            {
                return true;
            }
            // Finish runs before the login event is dispatched, so the naming command is removed
            // first.
            Finish(data);
            proto.Player player = GameProxy.m_PlayerInfo.playervo;
            // A first naming is recognised by an empty old name together with a nickname now
            // present on the player.
            if (string.IsNullOrEmpty(data.oldName) && !string.IsNullOrEmpty(player.nickname))
            {
                //登录后首次起名: 按新名字继续登录后的跳转 (领宠物或回家)
                facade.DispatchEvent(new GameEvent(Enum_S2C.S2C_LOGIN.ToString(), player));
            }
            return true;
        }

        private bool EventPetRenameRsp(object[] args)
        {
            UI_SetNameProxy.SetNameData data = _proxy.nameData;
            // Only a response whose first argument converts to this screen's pet id finishes it;
            // responses for other pets are ignored.
            if (data.type == UI_SetNameProxy.SetNameType.Pet && args != null && args.Length > 0 && System.Convert.ToUInt32(args[0]) == data.petID)
            {
                Finish(data);
            }
            return true;
        }

        private void Finish(UI_SetNameProxy.SetNameData data)
        {
            // The callback runs after the command is removed, using the data object its caller
            // captured.
            Close();
            if (data.callback != null)
            {
                data.callback(data.petID);
            }
        }

        private void Close()
        {
            // Closing removes the command rather than hiding the view directly.
            facade.RemoveCmd(UI_SetNameCommand.NAME);
        }
    }

    /// <summary>
    /// 起名界面: 标题, 名字输入框, 确定; 已有名字时可关闭
    /// </summary>
    public class UI_SetName : ViewBasic
    {
        public InputField nameInput;
        public GameObject okBtn;
        public GameObject closeBtn;
        private Text _title;

        protected override void GameAwake()
        {
            Transform ui = transform.FindChild("UI");
            _title = ui.FindChild("Title").GetComponent<Text>();
            nameInput = ui.FindChild("InputField").GetComponent<InputField>();
            okBtn = ui.FindChild("OkBtn").gameObject;
            closeBtn = ui.FindChild("CloseBtn").gameObject;
            UIHelper.TranslateStaticLable(transform, "589", string.Empty, "UI/InputField/Placeholder");
        }

        public void Work(UI_SetNameProxy.SetNameData data)
        {
            // A first naming starts with empty input and, for players, uses text 3596 for the
            // title instead of 589; pets always use 590.
            bool first = string.IsNullOrEmpty(data.oldName);
            if (data.type == UI_SetNameProxy.SetNameType.Pet)
            {
                _title.text = ConvertDataMgr.GetTextByID("590");
            }
            else
            {
                _title.text = ConvertDataMgr.GetTextByID(first ? "3596" : "589");
            }
            nameInput.text = first ? string.Empty : data.oldName;
            //第一次起名不能跳过
            closeBtn.SetActive(!first);
            gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }
    }
}
