/*
 * A settings panel that toggles background music and sound effects. Each flag is kept in static
 * fields of UI_SettingProxy and pushed to BackGroundMusic as soon as it is clicked. The flags are
 * written to PlayerPrefs only from the close button's handler. On awake the panel finds its
 * children by path and wires the click handlers, and AfterShow makes the opened/closed indicators
 * match the flags. The static LoadPlayerSettings reads the saved values, defaulting to on, and
 * applies them without needing a panel instance.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_Setting : UI_AniView
    {
        // 音乐按钮
        private Transform _soundBtn;
        private Transform _soundOpened;
        private Transform _soundClosed;
        // 音效按钮
        private Transform _soundEffectBtn;
        private Transform _soundEffectOpened;
        private Transform _soundEffectClosed;
        // 激活码按钮
        private Transform _activationBtn;
        // 切换帐号按钮
        private Transform _logoutBtn;
        // 切换服务器按钮
        private Transform _serverBtn;
        // 帮助按钮
        private Transform _helpBtn;
        // 关闭按钮
        private Transform _closeBtn;
        /// <summary>
        /// Every child is found by a fixed path under _ui, and each result is used directly. The
        /// prefab must therefore contain all of these paths.
        /// </summary>
        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            Transform root = _ui;
            _soundBtn = root.FindChild("Sound");
            // Opened and closed are sibling indicators: exactly one of each pair is active, chosen
            // by the matching proxy flag.
            _soundOpened = _soundBtn.FindChild("Bkg/opened");
            _soundClosed = _soundBtn.FindChild("Bkg/closed");
            _soundEffectBtn = root.FindChild("SoundEffect");
            _soundEffectOpened = _soundEffectBtn.FindChild("Bkg/opened");
            _soundEffectClosed = _soundEffectBtn.FindChild("Bkg/closed");
            _closeBtn = root.FindChild("CloseBtn");

            UGUIEventListener.Get(_soundBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickSoundBtn;
            UGUIEventListener.Get(_soundEffectBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick += OnClickSoundEffectBtn;


            //激活码按钮点击事件
            _activationBtn = root.FindChild("ActivationBtn");
            _activationBtn.GetChild(go =>
                {
                    go.FillCommonBtn(text: ConvertDataMgr.GetTextByID("1289"), clickEvent: (go2) =>
                        {
                            // The activation code command is registered just before its event is
                            // executed, so the event has a handler even on the first click.
                            Facade.instance.RegisterCmd(typeof(UI_ActivationCodeCommand), UI_ActivationCodeCommand.NAME);
                            Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_ActivationCode.ToString()));
                        });
                });

            //切换帐号按钮
            _logoutBtn = root.FindChild("LogoutBtn");
                _logoutBtn.GetChild(go =>
                    {
                        go.FillCommonBtn(text: "切换帐号", clickEvent: (go2) =>
                            {
                                // The static chat mediator flag is raised before SwitchAccount
                                // runs.
                                UI_ChatMediator.doSwitchAcc = true;
                                SwitchAccount();
                            });
                    });

            //帮助按钮
            _helpBtn = root.FindChild("HelpBtn");
            _helpBtn.GetChild(go =>
            {
                go.FillCommonBtn(text: ConvertDataMgr.GetTextByID("1291"), clickEvent: (go2)=>
                    {
                    });
            });

            //服务器按钮
            _serverBtn = root.FindChild("ServerBtn");
            _serverBtn.GetChild(go =>
            {
                go.FillCommonBtn(text: ConvertDataMgr.GetTextByID("1292"), clickEvent: (go2) =>
                     {
                     });
            });


            //关闭按钮
            _closeBtn.GetChild(go =>
            {
                // The close button gets no text, only the handler that saves both settings and
                // then hides the panel.
                go.FillCommonBtn(clickEvent: OnClickHide);
            });

            // Both DoGameAwake and InitData call TryShow, so showing is requested from whichever
            // of them runs.
            TryShow();
        }

        /// <summary>
        /// The SDK switch always runs. For baidu and p4399 nothing more happens here, while every
        /// other platform also calls GameApp.ApplicationSwitch.
        /// </summary>
        private void SwitchAccount()
        {
            SDK_PluginMgr.DoSwitchAccount();
            switch (GameConfig.s_cur_platform)
            {
                case PLAT_FORM.baidu:
                    break;
                case PLAT_FORM.p4399:
                    break;
                default:
                    GameApp.ApplicationSwitch();
                    break;
            }

        }
        public override void InitData(IData data)
        {
            base.InitData(data);

            TryShow();
        }

        /// <summary>
        /// The indicators are refreshed from the static flags on every show, so values set
        /// elsewhere, such as by LoadPlayerSettings, are reflected.
        /// </summary>
        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            // 依当前设置进行显示
            _soundOpened.gameObject.SetActive(UI_SettingProxy.IsSoundOpen);
            _soundClosed.gameObject.SetActive(!UI_SettingProxy.IsSoundOpen);

            _soundEffectOpened.gameObject.SetActive(UI_SettingProxy.IsSoundEffectOpen);
            _soundEffectClosed.gameObject.SetActive(!UI_SettingProxy.IsSoundEffectOpen);
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            // Once the hide completes, the command that built this view is removed by its NAME.
            facade.RemoveCmd(UI_SettingCommand.NAME);
        }

        // 点击音乐按钮
        private void OnClickSoundBtn(GameObject go)
        {
            // The shared flag is flipped first, and the indicators and audio are then set from the
            // new value. Example: IsSoundOpen true becomes false, so closed is shown and
            // silenceBGsound becomes true. Nothing is saved until close.
            UI_SettingProxy.IsSoundOpen = !UI_SettingProxy.IsSoundOpen;

            _soundOpened.gameObject.SetActive(UI_SettingProxy.IsSoundOpen);
            _soundClosed.gameObject.SetActive(!UI_SettingProxy.IsSoundOpen);

            OptionChanged(UI_SettingProxy.SetType.Sound);
        }
        //SoundEffect
        private void OnClickSoundEffectBtn(GameObject go)
        {
            UI_SettingProxy.IsSoundEffectOpen = !UI_SettingProxy.IsSoundEffectOpen;

            _soundEffectOpened.gameObject.SetActive(UI_SettingProxy.IsSoundEffectOpen);
            _soundEffectClosed.gameObject.SetActive(!UI_SettingProxy.IsSoundEffectOpen);

            OptionChanged(UI_SettingProxy.SetType.SoundEffect);
        }

        // 某一选项开关变化
        private void OptionChanged(UI_SettingProxy.SetType type)
        {
            // Music silencing goes through the BackGroundMusic instance, while effect silencing is
            // a static field.
            switch (type)
            {
                case UI_SettingProxy.SetType.Sound:
                    BackGroundMusic.instance.silenceBGsound = !UI_SettingProxy.IsSoundOpen;
                    break;
                case UI_SettingProxy.SetType.SoundEffect:
                    BackGroundMusic.silenceEffectSound = !UI_SettingProxy.IsSoundEffectOpen;
                    break;
            }
        }
        private void OnClickHide(GameObject go)
        {
            // Both settings are saved whichever one changed, before TryHide.
            SavePlayerSettings(UI_SettingProxy.SetType.Sound);
            SavePlayerSettings(UI_SettingProxy.SetType.SoundEffect);

            TryHide();
        }

        // 保存当前设置
        private void SavePlayerSettings(UI_SettingProxy.SetType type)
        {
            switch (type)
            {
                case UI_SettingProxy.SetType.Sound:
                    // Stored as 1 for on and 0 for off, matching the == 1 test on load.
                    PlayerPrefs.SetInt("PlayerSoundSet", UI_SettingProxy.IsSoundOpen ? 1 : 0);
                    break;
                case UI_SettingProxy.SetType.SoundEffect:
                    PlayerPrefs.SetInt("PlayerSoundEffectSet", UI_SettingProxy.IsSoundEffectOpen ? 1 : 0);
                    break;
            }
            
        }

        // 读取上次保存的设置数据 
        public static void LoadPlayerSettings() 
        {
            //配置取出,默认为开
            UI_SettingProxy.IsSoundOpen = (PlayerPrefs.GetInt("PlayerSoundSet", 1) == 1) ? true : false;
            // Default 1 means a key that was never written loads as on. Any stored value other
            // than 1 reads as off.
            UI_SettingProxy.IsSoundEffectOpen = (PlayerPrefs.GetInt("PlayerSoundEffectSet", 1) == 1) ? true : false;

            //应用配置
            BackGroundMusic.instance.silenceBGsound = !UI_SettingProxy.IsSoundOpen;
            BackGroundMusic.silenceEffectSound = !UI_SettingProxy.IsSoundEffectOpen;
        }

        private void TranslateStaticLabel()
        {
            // Title and section labels are translated by text ID at paths relative to this
            // transform.
            transform.TranslateStaticLable("1288", string.Empty, "UI/Title");
            transform.TranslateStaticLable("1295", string.Empty, "UI/Sound");
            transform.TranslateStaticLable("1296", string.Empty, "UI/SoundEffect");

        }
    }
}
