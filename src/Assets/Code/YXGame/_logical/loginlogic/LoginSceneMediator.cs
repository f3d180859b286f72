using melbeVo;

/// <summary>
/// 登录场景的中介: 登录界面 (LoginScene) 自己处理账号输入和登录, 这里把它登记在 LoginScene 名下
/// </summary>
public class LoginSceneMediator : MediatorBasic
{
    public LoginSceneMediator(ViewBasic view, string NAME)
        : base(view, NAME)
    {
    }
}
