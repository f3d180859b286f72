/*
 * Runs the login screen. GameStart finds the account panel under the "PresetCanvas" canvas. It
 * shows either the tap prompt or the Baidu buttons by platform, wires the enter button, fills
 * localized labels and starts the camera, prompt-blink and pet coroutines. A tap (GameUpdate) or a
 * Baidu button calls ShowLogin, which hands off to the SDK or reveals the account form with saved
 * credentials. Manual and guest logins get a token from LoginSceneProxy.toQuestToken and pass it
 * to doCreateSocket, and the static clicked flag holds back repeated input meanwhile.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using melbeVo;
using melbeVo.Net;
using melbeVo.Utils;

using proto;

using Image = UnityEngine.UI.Image;

public class LoginScene : ViewBasic
{
    /// <summary>
    /// Static, so it outlives the instance; GameStart clears it, as do a failed guest token request
    /// and the three-second re-arm in the Baidu button handlers.
    /// </summary>
    public static bool clicked = false;

    Animator cameraAnimator;
    protected override void GameAwake ()
    {
        // Kept so GameUpdate can give the root canvas a camera.
        _rootcanvas = GameConfig.ROOT_CANVAS;
    }

    /// <summary>
    /// Time of the last accepted Baidu-panel button press, used by the three-second re-arm of
    /// clicked.
    /// </summary>
    float _lastClickedTime;
    Animator accountAnimator;
    /// <summary>
    /// Blinks the tap prompt. Each cycle waits a second, resets alpha to 1 and tweens toward 0,
    /// waits another second, then resets to 0 and tweens toward 1. It ends when the prompt is
    /// inactive at the top of a cycle or when HideAccountPanel stops it by name.
    /// </summary>
    IEnumerator waitForAlphaCanClick ()
    {
        int loop = 1;
        while (loop > 0) {
            if (CanClickTrans != null && !CanClickTrans.gameObject.activeSelf) {
                loop = -1;
                break;
            }
            yield return new WaitForSeconds(1f);
            if (CanClickTrans != null) {
                UIAlphaHelper.Get(CanClickTrans.gameObject).Reset(1f);
                UIAlphaHelper.Get(CanClickTrans.gameObject).DoTween(0f, 0.5f, iTween.EaseType.linear, iTween.LoopType.none, true, 0.5f);
            }
            yield return new WaitForSeconds(1f);
            if (CanClickTrans != null) {
                UIAlphaHelper.Get(CanClickTrans.gameObject).Reset(0f);
                UIAlphaHelper.Get(CanClickTrans.gameObject).DoTween(1f, 0.5f, iTween.EaseType.linear, iTween.LoopType.none, true, 0.5f);
            }
            loop++;
        }
    }

    InputField account;
    InputField password;
    Transform CanClickTrans;
    Transform BaiduLogin;
    Transform BaiduLoginBtn;
    Transform GuestLoginBtn;
    GameObject m_UIPanelAccount;

    protected override void GameOnDestroy ()
    {
        facade.RemoveCmd(LoginSceneCommand.NAME);
    }

    /// <summary>
    /// Forces the shaders of the logo particle systems, then after three seconds enables the main
    /// camera's Animator if the camera and Animator both exist.
    /// </summary>
    IEnumerator WaitCamera ()
    {
        var particlesys = s_canvas.transform.FindChild ("E_UI_Panel_Logo").GetComponentsInChildren<ParticleSystem> ();
        for (int i=0; i<particlesys.Length; i++)
            ShaderTools.ForceShaderSpecifyObj (particlesys [i].gameObject);

        yield return new WaitForSeconds (3);
        if (Camera.main != null) {
            cameraAnimator = Camera.main.GetComponent<Animator> ();
        }       
        if (cameraAnimator != null) {
            cameraAnimator.enabled = true;
        }
    }

    protected override void GameStart ()
    {
        gameObject.AddComponent<DontRemove>();
        s_canvas = UGUItools.RootCanvas("PresetCanvas");
        // Without the preset canvas nothing below runs, so no buttons or labels are set up.
        if (s_canvas == null) {
            return;
        }

        LoadTheme();

        // Resets the static flag, which may still be set from an earlier login attempt.
        clicked = false;
        GameObject m_MenuPanelLogo = GameObject.Find("UI_Panel_Logo");
        // The account panel is a sibling of UI_Panel_Logo; GameObject.Find returns only active
        // objects, so the logo panel must be active here.
        m_UIPanelAccount = m_MenuPanelLogo.transform.parent.FindChild("UI_Panel_Account").gameObject;
        accountAnimator = m_UIPanelAccount.GetComponent<Animator>();
        // Kept off until ShowLogin enables it for the account-form platforms.
        if (accountAnimator != null) {
            accountAnimator.enabled = false;
        }
        CanClickTrans = m_UIPanelAccount.transform.FindChild ("canClick");
        if (CanClickTrans != null) {
            // Every platform except Baidu shows the tap prompt; Baidu gets its own buttons
            // instead.
            CanClickTrans.gameObject.SetActive (GameConfig.s_cur_platform != PLAT_FORM.baidu);
        }
        BaiduLogin = m_UIPanelAccount.transform.FindChild ("BaiduLogin");
        if (BaiduLogin != null) {
            BaiduLogin.gameObject.SetActive (GameConfig.s_cur_platform == PLAT_FORM.baidu);

            if (GameConfig.s_cur_platform == PLAT_FORM.baidu) {
                BaiduLoginBtn = BaiduLogin.FindChild ("BaiduLogin");
                UGUIEventListener.Get (BaiduLoginBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString ()).onClick += (go) => {
					// Re-arms input three seconds after the last accepted press. This handler does
					// not set clicked itself, so only a pending guest login can block it.
					if(Time.realtimeSinceStartup - _lastClickedTime >3){
						clicked = false;
					}
                    if (clicked) return;
					_lastClickedTime = Time.realtimeSinceStartup;
                    ShowLogin ();
                };
                GuestLoginBtn = BaiduLogin.FindChild ("GuestLogin");
                UGUIEventListener.Get (GuestLoginBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString ()).onClick += (go) => {
					// Example: a guest press at 10.0s sets clicked through ShowLoginGuest. A
					// second press at 12.5s is ignored, while one at 13.1s clears clicked and
					// tries again.
					if(Time.realtimeSinceStartup - _lastClickedTime >3){
						clicked = false;
					}
                    if (clicked) return;
					_lastClickedTime = Time.realtimeSinceStartup;
                    ShowLoginGuest ();
                };
            }
        }
        m_UIPanelAccount.SetActive(true);

        account = m_UIPanelAccount.transform.FindChild("username").GetComponent<InputField>();
        password = m_UIPanelAccount.transform.FindChild("password").GetComponent<InputField>();

        // 登录按钮
        Transform Button_Enter = m_UIPanelAccount.transform.FindChild("Button_Enter");
        PrefabInPrefab.GetChild(Button_Enter, (x) => {
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { text = ConvertDataMgr.GetTextByID("904"), clickEvent = ClickTo_CreateSocket_Connect, type = UIHelper.BtnAnimType.Y });
        });

        // 注册按钮
        Transform Button_Register = m_UIPanelAccount.transform.FindChild("Button_Register");
        PrefabInPrefab.GetChild(Button_Register, (x) => {
            // The register button gets its label only; no click event is attached.
            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { text = ConvertDataMgr.GetTextByID("905") });
        });

        // The voice-icon command is registered before it is executed.
        facade.RegisterCmd(typeof(UI_VoiceIconCommand), UI_VoiceIconCommand.NAME);
        facade.ExecuteCmd(new GameEvent(UI_VoiceIconCommand.NAME));

        // Started by name so HideAccountPanel can stop both by name.
        StartCoroutine("WaitCamera");
        StartCoroutine("waitForAlphaCanClick");

        string point_2_txt = ConvertDataMgr.VeryfyLocalLanguage ("1004");
        GameObject canvas = s_canvas.gameObject;
        Text t_point2 = canvas.transform.FindChild ("UI_Panel_Account/canClick/center/Text").GetComponent<Text> ();
        t_point2.text = point_2_txt;

        string login_txt = ConvertDataMgr.VeryfyLocalLanguage ("1005");
        Text t_login = canvas.transform.FindChild ("UI_Panel_Account/Text").GetComponent<Text> ();
        t_login.text = login_txt;

        string account_txt = ConvertDataMgr.VeryfyLocalLanguage ("1006");
        Text t_account = canvas.transform.FindChild ("UI_Panel_Account/username/Text_Des").GetComponent<Text> ();
        t_account.text = account_txt;

        string password_txt = ConvertDataMgr.VeryfyLocalLanguage ("1007");
        Text t_password = canvas.transform.FindChild ("UI_Panel_Account/password/Text_Des").GetComponent<Text> ();
        t_password.text = password_txt;

        string register_txt = ConvertDataMgr.VeryfyLocalLanguage ("1008");
        Text t_register = canvas.transform.FindChild ("UI_Panel_Account/Button_Register/Button_Register/Icon/Text").GetComponent<Text> ();
        t_register.text = register_txt;


        // The enter button reuses the text fetched for ID 1005.
        Text t_login_btn = canvas.transform.FindChild ("UI_Panel_Account/Button_Enter/Button_Enter/Icon/Text").GetComponent<Text> ();
        t_login_btn.text = login_txt;

        SetAnimals();
    }

    private void ShowLoginGuest ()
    {
        // Set first so taps and buttons are ignored while the request runs; only a failed request
        // clears it here.
        clicked = true;

        // A first-time guest sends the uid "Guest" with an empty ticket; the uid the server
        // returns is saved and sent on later guest logins.
        string uid = LocalData.GetData ("GuestUID");
        if (string.IsNullOrEmpty (uid)) {
            uid = "Guest";
        }
        string ticket = "";

        LoginSceneProxy.StructServerTokenInfo tokenInfo = LoginSceneProxy.toQuestToken (GameConfig.s_cur_platform.ToString (), uid, ticket, GameConfig.APP_VER);
        // A ret of 0 means success, as in ClickTo_CreateSocket_Connect.
        if (tokenInfo.ret == 0) {
            proxy.doCreateSocket (uid, tokenInfo);
            SaveGuestUID(tokenInfo.uid);
        } else {
            clicked = false;
            MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID("907"));
            return;
        }
    }

    private void SaveGuestUID (string uid)
    {
        LocalData.SaveData ("GuestUID", uid);
    }

    /// <summary>
    /// Baidu and p4399 hand login to the SDK. The four account-form platforms enable the panel
    /// animator and prefill saved credentials. Any other platform does nothing.
    /// </summary>
    void ShowLogin ()
    {
        switch (GameConfig.s_cur_platform) {
        case PLAT_FORM.baidu:
            SDK_PluginMgr.DoLogin ();
            break;
        case PLAT_FORM.p4399:
            SDK_PluginMgr.DoLogin ();
            break;
        case PLAT_FORM.test:
        case PLAT_FORM.P_CALVADOR:
        case PLAT_FORM.P_TENCENT:
        case PLAT_FORM.P_EASTNET:
            if (accountAnimator != null) {
                accountAnimator.enabled = true;
            }
            LoadAccout ();
            break;
        }
    }

    private void ClickTo_CreateSocket_Connect (GameObject go)
    {
        // An empty account or password shows an alert and stops before any network call.
        if (string.IsNullOrEmpty(account.text) || string.IsNullOrEmpty(password.text)) {
            MessageBox.SendAlertMsg(ConvertDataMgr.GetTextByID("906"), null, null);
            return;
        }
        string userName = account.text;
        string userPassword = password.text;
        // A user other than the last saved one zeroes both LoginInfo entries, which setAccout then
        // copies into the player's UserId and Skey.
        if (userName != LocalData.GetData ("login_acc")) {
            LoginInfo.loginInfo [0] = 0;
            LoginInfo.loginInfo [1] = 0;
        }
        LoginSceneProxy.StructServerTokenInfo tokenInfo = LoginSceneProxy.toQuestToken (GameConfig.s_cur_platform.ToString (), userName, userPassword, GameConfig.APP_VER);
        if (tokenInfo.ret == 0) {
            // On failure the form stays up and nothing is saved; saving and hiding below happen
            // only after a ret of 0.
            MessageBox.SendSimpleMsg (tokenInfo.msg);
            proxy.doCreateSocket (userName, tokenInfo);
        } else {
            MessageBox.SendSimpleMsg (ConvertDataMgr.GetTextByID("907"));
            return;
        }

        SaveAccout (userName, userPassword);
        HideAccountPanel();

        Transform panelLogo = s_canvas.transform.FindChild ("UI_Panel_Logo");
        panelLogo.gameObject.SetActive(false);
        Transform panel = s_canvas.transform.FindChild("E_UI_Panel_Logo");
        panel.gameObject.SetActive(false);
    }

    void HideAccountPanel ()
    {
        // Both coroutines were started by name, so these string stops match them.
        StopCoroutine("WaitCamera");
        StopCoroutine("waitForAlphaCanClick");

        // Removes the alpha helper so no fade keeps running on the prompt.
        UIAlphaHelper.Delete(CanClickTrans.gameObject);
        m_UIPanelAccount.SetActive(false);
    }
    private void RegisterFnc(GameObject go)
    {

    }

    protected override void GameUpdate()
    {
        // Checked every frame, so the canvases pick up Camera.main whenever it exists; once a
        // camera is set the block does nothing.
        if (s_canvas != null && s_canvas.worldCamera == null)
        {
            s_canvas.worldCamera = Camera.main;
            s_canvas.planeDistance = 0.4f;
            s_canvas.sortingOrder = 0;
        }
        if (_rootcanvas.worldCamera == null)
        {
            _rootcanvas.worldCamera = Camera.main;
        }
        if (GameConfig.HIGHT_CANVAS.worldCamera == null)
        {
            GameConfig.HIGHT_CANVAS.worldCamera = Camera.main;
        }

        // Outside Baidu, any mouse press or tap on the screen starts login. The account-form
        // platforms set clicked so later taps are ignored, but p4399 leaves it false and calls the
        // SDK again on every tap.
        if ((GameConfig.s_cur_platform != PLAT_FORM.baidu) && Input.GetMouseButtonDown(0))
        {

            if(clicked){
            return;}

            if(GameConfig.s_cur_platform== PLAT_FORM.P_CALVADOR || GameConfig.s_cur_platform == PLAT_FORM.test
               || GameConfig.s_cur_platform == PLAT_FORM.P_TENCENT || GameConfig.s_cur_platform == PLAT_FORM.P_EASTNET)
            {
                clicked = true;
            }

            ShowLogin();
        }
    }

    /// <summary>
    /// Fetched from the facade on every access, keyed by the command name.
    /// </summary>
    LoginSceneProxy proxy
    {
        get
        {
            return facade.GetProxy(LoginSceneCommand.NAME) as LoginSceneProxy;
        }
    }

    /// <summary>
    /// Fills the form with the values SaveAccout stored after the last successful login; null
    /// fields are skipped.
    /// </summary>
    void LoadAccout ()
    {
        if (account != null) {
            account.text = LocalData.GetData ("login_acc");
        }
        if (password != null) {
            password.text = LocalData.GetData ("login_pwd");
        }
    }

    void SaveAccout (string account, string pwd)
    {
        LocalData.SaveData ("login_acc", account);
        LocalData.SaveData ("login_pwd", pwd);
    }



    public static Canvas s_canvas = null;
    Canvas _rootcanvas;

    Transform _themePoint;
    void LoadTheme ()
    {
        // _themePoint stays null when no "Space"-tagged object exists, yet the theme is still
        // loaded and cloned against it.
        GameObject space = GameObject.FindGameObjectWithTag("Space");
        if (space != null) {
            _themePoint = space.transform.FindChild("Scene/Theme");
        }
        
        
        UGUItools.LoadAssetByAssetBundle (Enum_Bundle.theme_stand_bundle.ToString(), "MainScene_theme_stand", (GameObject obj) => {
            var ins  = UIHelper.CloneGo (_themePoint, obj, drawOrder: 1f, togglev: true, localScale: true, localPos: true);
            ins.layer = LayerMask.NameToLayer (Enum_Layer.Stage.ToString ());
            
            // Setting the layer on the root does not change its children, so every descendant is
            // moved to the Stage layer too.
            Transform[] trans = ins.GetComponentsInChildren<Transform> ();
            for (int i=0; i<trans.Length; i++)
                trans [i].gameObject.layer = LayerMask.NameToLayer (Enum_Layer.Stage.ToString ());
            
            ShaderTools.ForceShaderSpecifyObj (ins);
        });
    }
    
    static Action<GameObject> aav;
    
    /// <summary>
    /// 设置动物动作
    /// </summary>
    void SetAnimals ()
    {

        // Only the animators under Pets/Pets3 are driven; each starts with id 0.
        GameObject space = GameObject.FindGameObjectWithTag("Space");
        var pets3 = space.transform.FindChild ("Pets/Pets3");
        if (pets3 != null) {
            var anims = pets3.GetComponentsInChildren<Animator> ();
            foreach(var anim in anims)
                anim.SetInteger ("id", 0);
            StartCoroutine (AnimalsRandomAct (anims));
        }
    }
    
    /// <summary>
    /// After one second, and then every 3 to 5 seconds with no end, each animal gets trigger s1 or
    /// s2 at even odds. Random.Range(0, 2) returns 0 or 1. The loop stops only when the component's
    /// coroutines stop.
    /// </summary>
    IEnumerator AnimalsRandomAct (Animator[] anims)
    {
        if (anims == null || anims.Length <= 0)
            yield break;
        
        yield return new WaitForSeconds(1f);
        foreach(var anim in anims)
            anim.SetTrigger (UnityEngine.Random.Range (0, 2) == 0 ? "s1" : "s2");
        
        while (true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range (3f, 5f));
            foreach(var anim in anims)
                anim.SetTrigger (UnityEngine.Random.Range (0, 2) == 0 ? "s1" : "s2");
        }
    }
}
