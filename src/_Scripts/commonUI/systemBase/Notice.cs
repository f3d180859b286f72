/*
 * View class for a notice popup. It forwards all lifecycle calls and data to NoticeFlow. Send is
 * the static entry point: it wraps the text in a GameEvent and runs NoticeCommand through the
 * facade.
 */
using UnityEngine;
using melbeVo;


public class Notice : NoticeFlow
{

    public Notice() { }

    public static void Send(string str)
    {
        Facade.instance.ExecuteCmd(new GameEvent(NoticeCommand.NAME, str));

    }

    /// System Function
    protected override void GameAwake()
    {
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
        base.GameStart();
    }

    protected override void GameUpdate()
    {
        base.GameUpdate();
    }
    /// end 

    /// <summary>
    /// 控件刷新
    /// </summary>
    /// <param name="data"></param>
    public override void InitData(IData data)
    {
        base.InitData(data);
    }
     
}
