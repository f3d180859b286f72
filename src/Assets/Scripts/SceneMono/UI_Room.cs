/*
 * Runs the player's own room screen. UI_RoomCommand loads the prefab once, attaches UI_Room and a
 * mediator, and on every later execution only calls InitData again. The view wires its three
 * buttons and the show/hide event in DoGameAwake and removes the event listener in GameOnDestroy.
 * The rating text is rebuilt from RoomProxy.registerData each time the screen is filled or reshown
 * by event. Disposing the mediator destroys the view's game object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 自己房间的主界面: 回家, 装修, 图鉴, 房间评价
    /// </summary>
    public class UI_Room : UI_AniView
    {
        private Transform _backBtn;         // 回家
        private Transform _decorateBtn;     // 装修
        private Transform _atlasBtn;        // 图鉴
        private Text _evaluateTex;          // 评价

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _backBtn = _ui.FindChild("Back");
            _decorateBtn = _ui.FindChild("Decorate");
            _atlasBtn = _ui.FindChild("Atlas");
            _evaluateTex = _ui.FindChild("Evaluate/Text").GetComponent<Text>();

            UGUIEventListener.Get(_backBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                HomeMediator.DoRegister();
            };
            // Registers the decorate command before dispatching it, so the execute call can
            // resolve it by name; this runs on every click.
            UGUIEventListener.Get(_decorateBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                facade.RegisterCmd(typeof(UI_RoomCtrCommand), UI_RoomCtrCommand.NAME);
                facade.ExecuteCmd(new GameEvent(UI_RoomCtrCommand.NAME));
            };
            UGUIEventListener.Get(_atlasBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                UI_HouseAtlasMediator.ShowAtlasPanel();
            };

            // Lets other screens, such as the atlas when it closes, hide or reshow this view
            // without holding a reference to it.
            facade.AddEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), EventShowOrHideUIRoom);
            TranslateStaticLabel();
            TryShow();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            // Removing the listener keeps the facade from calling into a destroyed view.
            facade.RemoveEvent(Event_Enum.UIRoom_ShowOrHideUIRoom.ToString(), EventShowOrHideUIRoom);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            RefreshEvaluate();
            TryShow();
        }

        private void RefreshEvaluate()
        {
            // One decimal for the grade and the raw count: grade 4.26 with 12 ratings shows 4.3
            // (12).
            _evaluateTex.text = string.Format("{0:F1} ({1})", RoomProxy.registerData.evaluate_grade, RoomProxy.registerData.evaluate_count);
        }

        private bool EventShowOrHideUIRoom(object[] args)
        {
            // Needs exactly one argument, a bool; any other shape is ignored but still reported as
            // handled.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            if ((bool)args[0])
            {
                // Refreshes the rating first, so a reshow displays the current registerData rather
                // than the text from the last fill.
                RefreshEvaluate();
                TryShow(false, false, false, 1);
            }
            else
            {
                TryHide(false, false, 1);
            }
            return true;
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(this.transform, "136", string.Empty, "UI/Back/Text");          //回家
            UIHelper.TranslateStaticLable(this.transform, "1282", string.Empty, "UI/Decorate/Text");     //装潢
            UIHelper.TranslateStaticLable(this.transform, "2122", string.Empty, "UI/Atlas/Text");        //图鉴
        }
    }

    public class UI_RoomCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_Room.ToString();
            }
        }

        private UI_Room _view;

        protected override void OnExecute(IEvent evt)
        {
            // _view is set only inside the load callback, so it stays null until the prefab has
            // arrived.
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Room", (obj) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_Room>(go);
                    // Created inactive, then handed to the mediator, which from then on destroys
                    // it on dispose.
                    go.SetActive(false);
                    mediator = new UI_RoomMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                _view.InitData(null);
            }
        }
    }

    /// <summary>
    /// 自己房间主界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_RoomMediator : MediatorBasic
    {
        private UI_Room _view;

        public UI_RoomMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Room;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开自己房间的主界面
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_RoomCommand), UI_RoomCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_RoomCommand.NAME));
        }
    }
}
