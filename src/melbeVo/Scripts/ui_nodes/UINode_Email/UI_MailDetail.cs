/*
 * Mail detail popup. The command takes the mail item data from the first event argument, then
 * either loads the prefab and creates the mediator or reuses both. The mediator's Open fills the
 * view, and for unread mail it also sends a read request and marks the mail read in the email
 * proxy straight away. OK or the mask removes the command. The view shows the title, sender, days
 * left and the attached item icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 邮件详情: 数据为 UI_EmailItem.EmailItemData
    /// </summary>
    public class UI_MailDetailCommand : CommandBasic
    {
        private UI_MailDetail _view;

        public static string NAME { get { return CMD_Enum.UI_MailDetail.ToString(); } }

        protected override void OnExecute(IEvent evt)
        {
            // The event value has to be an object array; DoRegister passes the item data as its
            // one argument.
            object[] args = (object[])evt.GetValue();
            if (args == null || args.Length < 1)
            {
                return;
            }
            // A first argument of another type makes this cast throw.
            UI_EmailItem.EmailItemData data = (UI_EmailItem.EmailItemData)args[0];
            if (_view == null)
            {
                // The first time, Open runs in the load callback, so the view is filled only after
                // the prefab arrives.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_MailDetail", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_UP);
                    _view = UGUItools.addCompTo<UI_MailDetail>(go);
                    mediator = new UI_MailDetailMediator(_view, NAME);
                    ((UI_MailDetailMediator)mediator).Open(data);
                });
            }
            else
            {
                ((UI_MailDetailMediator)mediator).Open(data);
            }
        }
    }

    /// <summary>
    /// 邮件详情的中介: 打开未读邮件时标记已读 (通知服务器, 邮件列表刷新), 确定或点遮罩关闭
    /// </summary>
    public class UI_MailDetailMediator : MediatorBasic
    {
        private UI_MailDetail _view;

        public UI_MailDetailMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_MailDetail;
            // OK and the mask share one close handler.
            UGUIEventListener.Get(_view.okBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = Close;
            UGUIEventListener.Get(_view.mask, Enum_SoundEffect_UI.anniu.ToString()).onClick = Close;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        public void Open(UI_EmailItem.EmailItemData data)
        {
            proto.Mail mail = data.data;
            _view.Fill(mail);
            // Read mail sends nothing. Unread mail is marked in the email proxy, if one is
            // registered, without waiting for the server reply.
            if (!mail.read)
            {
                new C2S_SET_MAIL_READ_REQ().execute(new C2S_SET_MAIL_READ_REQ.SetMailReadReqData { id = mail.id });
                UI_EmailProxy emailProxy = facade.GetProxy(UI_EmailCommand.NAME) as UI_EmailProxy;
                if (emailProxy != null)
                {
                    emailProxy.SetMailRead(mail.id);
                }
            }
        }

        private void Close(GameObject go)
        {
            // Removing the command is the only way this popup closes.
            facade.RemoveCmd(UI_MailDetailCommand.NAME);
        }

        /// <summary>
        /// 打开一封邮件
        /// </summary>
        public static void DoRegister(UI_EmailItem.EmailItemData data)
        {
            Facade.instance.RegisterCmd(typeof(UI_MailDetailCommand), UI_MailDetailCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_MailDetailCommand.NAME, data));
        }
    }

    /// <summary>
    /// 邮件详情界面: 标题, 来自, 剩余天数, 附带物品
    /// </summary>
    public class UI_MailDetail : ViewBasic
    {
        public GameObject okBtn;
        public GameObject mask;
        private Text _title;
        private Text _from;
        private Text _time;
        private Transform _itemIcon;

        protected override void GameAwake()
        {
            Transform ui = transform.FindChild("UI");
            _title = ui.FindChild("Title").GetComponent<Text>();
            _from = ui.FindChild("From").GetComponent<Text>();
            _time = ui.FindChild("Time").GetComponent<Text>();
            _itemIcon = ui.FindChild("Item/Icon");
            okBtn = ui.FindChild("OkBtn").gameObject;
            mask = transform.FindChild("Mask").gameObject;
            UIHelper.TranslateStaticLable(transform, "178", string.Empty, "UI/OkBtn/Text");
        }

        public void Fill(proto.Mail mail)
        {
            _title.text = UIHelper.AnalysisMailText(mail.title);
            _from.text = ConvertDataMgr.GetTextByID("1334", UIHelper.BuildReplaceContent(UIHelper.AnalysisMailText(mail.from)));
            // Mail counts as lasting 7 days. Whole days elapsed are (now - mail.time) / 86400, so
            // a mail 200000 seconds old gives 2 days and 5 left. The result is clamped to 0..7, so
            // a future timestamp shows 7.
            int leftDays = Mathf.Clamp(7 - (int)((GameProxy.ServerTimestamp - mail.time) / 86400L), 0, 7);
            _time.text = ConvertDataMgr.GetTextByID("1333", UIHelper.BuildReplaceContent(leftDays));
            // An icon of 0 falls back to resource 1; when no resource is found, the icon slot is
            // left as it was.
            ResVO item = DataBase.GetData<ResVO>((mail.icon == 0 ? 1 : mail.icon).ToString());
            if (item != null)
            {
                // Random packs use prefab2, every other resource type prefab1; the icon is cloned
                // into the slot once the load finishes.
                UGUItools.LoadAssetByAssetBundle<GameObject>(item.bundle, item.enumType == (int)Enum_ResType.RandomPack ? item.prefab2 : item.prefab1, obj =>
                {
                    UIHelper.CloneGo(_itemIcon, obj, 1, true);
                });
            }
            // Shown, with the open sound, on every Fill, including when the popup is reused.
            gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }
    }
}
