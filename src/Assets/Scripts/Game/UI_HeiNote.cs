/*
 * Sick-pet notice. On first execution the command loads the prefab from the UI bundle. In the
 * callback it attaches UI_HeiNote, creates the mediator and shows the view, and later executions
 * only show the existing view again. The mediator wires the cure and close buttons, and closes by
 * removing the command on Pet_LeaveSick or a close click. The view shows the remaining time,
 * HomeScene.SickTime minus the server timestamp, refreshed in GameUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 宠物被好友捣蛋生病后的提示 (点生病的宠物时打开): 还要多久好, 马上治好
    /// </summary>
    public class UI_HeiNoteCommand : CommandBasic
    {
        private UI_HeiNote _view;

        public static string NAME { get { return CMD_Enum.UI_HeiNote.ToString(); } }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_HeiNote", obj =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_HeiNote>(go);
                    // The mediator is created after the view exists because its OnCreate reads the
                    // view's buttons.
                    mediator = new UI_HeiNoteMediator(_view, NAME);
                    _view.Show();
                });
            }
            else
            {
                _view.Show();
            }
        }
    }

    /// <summary>
    /// 生病提示的中介: 治好发请求, 宠物好了 (Pet_LeaveSick) 或点关闭时关掉
    /// </summary>
    public class UI_HeiNoteMediator : MediatorBasic
    {
        private UI_HeiNote _view;

        public UI_HeiNoteMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            //基类构造时调用, 此时本类的构造还没执行
            _view = view as UI_HeiNote;
            // Cure only sends the request. The panel closes when Pet_LeaveSick arrives, through
            // the handler registered below.
            UGUIEventListener.Get(_view.cureBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => new C2S_SNS_HOME_HEI_CLEAR_SICK_REQ().execute();
            // The close button goes through the same Close path as the event, passing null
            // arguments.
            UGUIEventListener.Get(_view.closeBtn, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => Close(null);
            facade.AddEvent(Event_Enum.Pet_LeaveSick.ToString(), Close);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Pet_LeaveSick.ToString(), Close);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        private bool Close(object[] args)
        {
            facade.RemoveCmd(UI_HeiNoteCommand.NAME);
            return true;
        }
    }

    /// <summary>
    /// 生病提示界面: 说明, 剩余时间 (每秒刷新), 治好, 关闭
    /// </summary>
    public class UI_HeiNote : ViewBasic
    {
        public GameObject cureBtn;
        public GameObject closeBtn;
        private Text _time;

        protected override void GameAwake()
        {
            Transform ui = transform.FindChild("UI");
            _time = ui.FindChild("Time").GetComponent<Text>();
            cureBtn = ui.FindChild("CureBtn").gameObject;
            closeBtn = ui.FindChild("CloseBtn").gameObject;
            UIHelper.TranslateStaticLable(transform, "15003", string.Empty, "UI/Desc");
            UIHelper.TranslateStaticLable(transform, "15004", string.Empty, "UI/CureBtn/Text");
        }

        public void Show()
        {
            gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            // Calls GameUpdate once right away so the time text is correct on the frame the panel
            // opens.
            GameUpdate();
        }

        protected override void GameUpdate()
        {
            // Clamped at zero: with SickTime 1000 and server time 940 the result is 60; at server
            // time 1010 it is 0.
            long left = System.Math.Max(HomeScene.SickTime - GameProxy.ServerTimestamp, 0L);
            _time.text = ConvertDataMgr.GetTextByID("15005", UIHelper.TimeFormat(left));
        }
    }
}
