/*
 * Holds the match-rules pop-up view and destroys its object when the mediator is disposed. ShowTip
 * registers the command under its name and then executes it by that name, so registering has to
 * come first.
 */
using melbeVo;
using UnityEngine;

/// <summary>
/// 斗舞规则说明
/// </summary>
public class UI_PopTipForMatchMediator : MediatorBasic
{
    private UI_PopTipForMatch _view;

    public UI_PopTipForMatchMediator(ViewBasic view, string NAME) : base(view, NAME)
    {
        _view = view as UI_PopTipForMatch;
    }

    protected override void OnDispose()
    {
        if (_view != null)
        {
            Object.Destroy(_view.gameObject);
        }
    }

    /// <summary>
    /// 打开规则说明
    /// </summary>
    public static void ShowTip()
    {
        Facade.instance.RegisterCmd(typeof(UI_PopTipForMatchCommand), UI_PopTipForMatchCommand.NAME);
        Facade.instance.ExecuteCmd(new GameEvent(UI_PopTipForMatchCommand.NAME));
    }
}
