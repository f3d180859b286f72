/*
 * Shows a door tap menu with close, decoration and theme buttons, together with the command and
 * the empty proxy that open it. The command loads the prefab once, inactive, adds the view and a
 * mediator and calls InitData(null), which only tries to show the menu; later executions reuse the
 * view. Every show hides the home UI and every hide restores it. Ending the scene trigger and
 * removing the command happen only for flag 0. The view also follows the shared
 * SceneTrigger_ShowOrHideMenu event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
	public class UI_ClickDoor : UI_AniView
	{
        private Transform _closeBtn;             //关闭按钮
        private Transform _roomBtn;              //装潢
        private Transform _themeBtn;             //主题屋

        /// <summary>
        /// 组件缓动加载时调用
        /// </summary>
        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _closeBtn = _ui.FindChild("CloseBtn");
            _roomBtn = _ui.FindChild("Room");
            _themeBtn = _ui.FindChild("Theme");
            FillBtn();
            facade.AddEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), EventShowOrHideMenu);
            TranslateStaticLabel();
            TryShow();
        }

        /// <summary>
        /// 组件销毁时调用
        /// </summary>
        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.SceneTrigger_ShowOrHideMenu.ToString(), EventShowOrHideMenu);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow();
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Ending the trigger is tied to flag 0, but the home UI is restored on every hide,
            // unlike UI_ClickMail, which restores it only for flag 0.
            if(flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ToEnd.ToString(), null));
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
        }
        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            if (flag == 0)
            {
                facade.RemoveCmd(UI_ClickDoorCommand.NAME);
            }
        }

        protected override bool BeforeShow(int flag)
        {
            // Dispatched for every flag, so the home UI is hidden whenever this menu shows.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, false }));
            return base.BeforeShow(flag);
        }

        private bool EventShowOrHideMenu(object[] args)
        {
            // Needs exactly one boolean argument. true calls TryShow with its defaults, and false
            // calls TryHide(false, false, 1).
            if(args == null || args.Length != 1)
            {
                return true;
            }
            var isShow = (bool)(args[0]);
            if(isShow == true)
            {
                TryShow();
            }
            else
            {
                TryHide(false, false, 1);
            }
            return true;
        }

        private void FillBtn()
        {
            _closeBtn.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    clickEvent = delegate (GameObject go)
                     {
                         TryHide();
                     }
                });
            });
            UGUIEventListener.Get(_roomBtn.gameObject , Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                // Opens the player's own room (is_mine true), then hides this menu with the
                // default hide call.
                RoomMediator.DoRegister(new RoomProxy.RegisterData
                {
                    is_mine = true
                });
                TryHide();
            };
            UGUIEventListener.Get(_themeBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += delegate (GameObject go)
            {
                // Registers the theme command before executing it; this menu stays open.
                facade.RegisterCmd(typeof(UI_HomeThemeCommand), UI_HomeThemeCommand.NAME);
                facade.ExecuteCmd(new GameEvent(UI_HomeThemeCommand.NAME));
            };
        }

        private void TranslateStaticLabel()
        {
            // Each call sets the label at the given child path from the text id.
            UIHelper.TranslateStaticLable(this.transform, "74", string.Empty, "UI/Theme/Text");         //通用-更换主题
            UIHelper.TranslateStaticLable(this.transform, "1282", string.Empty, "UI/Room/Text");        //通用-装潢
        }
    }

    public class UI_ClickDoorCommand : CommandBasic
    {
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_ClickDoor.ToString();
            }
        }

        private UI_ClickDoor _view;

        public override void OnCreate()
        {
            proxy = new UI_ClickDoorProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value is never read; every execution ends with InitData(null).
            if (_view == null)
            {
                var uiRoot = GameConfig.CANVAS;
                // Without a canvas, nothing is loaded.
                if (uiRoot != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ClickDoor", (obj) =>
                    {
                        GameObject child_Node_Obj = UGUItools.CreateCompByPrefab(obj, uiRoot.gameObject);
                        _view = UGUItools.addCompTo<UI_ClickDoor>(child_Node_Obj);
                        child_Node_Obj.gameObject.SetActive(false);
                        mediator = new UI_ClickDoorMediator(_view, NAME);
                        _view.InitData(null);
                    });
                }
            }
            else
            {
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }
    }
    /// <summary>
    /// Gives the command a proxy under its name and does no work on create or dispose.
    /// </summary>
    public class UI_ClickDoorProxy : ProxyBasic
    {
        public UI_ClickDoorProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
        }
        public override void OnDispose()
        {
        }
    }
}
