namespace melbeVo
{
    /// <summary>
    /// 主场 UI 的中介: 主场界面 (UI_Home) 自己响应按钮和事件, 这里把它登记在 UI_Home 名下
    /// </summary>
    public class UI_HomeMediator : MediatorBasic
    {
        public UI_HomeMediator(ViewBasic view, string NAME)
            : base(view, NAME)
        {
        }
    }
}
