/*
 * Keeps one play session's hit tallies per grade and the running and best combo, fed by two events
 * registered on Facade in the constructor and removed in onDispose. A graded hit updates its
 * tally, then updates the combo through the same method the combo event uses, and each change is
 * broadcast to the UI as an event.
 */
using System;
using UnityEngine;
using melbeVo;

public class ComboDateCtr
{
    /// <summary>
    /// 完美数
    /// </summary>
    public int _perfectNum;
    /// <summary>
    /// 大的数量
    /// </summary>
    public int _greatNum;
    /// <summary>
    /// 好的数量
    /// </summary>
    public int _goodNum;
    /// <summary>
    /// 错过的数量
    /// </summary>
    public int _missNum;
    /// <summary>
    /// 历史最高连击数
    /// </summary>
    public int highComboNum;
    /// <summary>
    /// 当前连击数
    /// </summary>
    public int _comboNum;

    #region 生命周期
    public ComboDateCtr()
    {
        // The registration lasts until onDispose removes the same event names and handlers.
        Facade.instance.AddEvent(Event_Enum.Combo_AddNumByType.ToString(), Combo_AddNumByType);
        Facade.instance.AddEvent(Event_Enum.Combo_AddComboNum.ToString(), Combo_AddComboNum);
    }

    public void onDispose()
    {
        Facade.instance.RemoveEvent(Event_Enum.Combo_AddNumByType.ToString(), Combo_AddNumByType);
        Facade.instance.RemoveEvent(Event_Enum.Combo_AddComboNum.ToString(), Combo_AddComboNum);
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 增加连击数量
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private bool Combo_AddComboNum(object[] args)
    {
        // Args are expected in the order grade, amount, flag, and the grade must be boxed as an
        // int or an Enum_Evaluate value for this cast to work.
        Enum_Evaluate evaluate = (Enum_Evaluate)(int)args[0];
        int add_num = Convert.ToInt32(args[1]);
        bool is_scrollbar = Convert.ToBoolean(args[2]);

        //如果这个等级为miss,连击数清零 否则随自己设置增加
        if (evaluate == Enum_Evaluate.MISS)
        {
            // A MISS drops the streak to zero whatever add_num is, and the UI receives 0 with
            // false.
            _comboNum = 0;
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ShowComboEffect.ToString(), 0, false));
        }
        else
        {
            _comboNum += add_num;
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ShowComboEffect.ToString(), _comboNum));
        }

        //这个数量超过最高连击数时,替换掉原有历史最高连击数
        if (_comboNum > highComboNum)
        {
            highComboNum = _comboNum;
        }
        return true;
    }
    /// <summary>
    /// 按等级增加数量
    /// </summary>
    /// <param name="args">按各个参数顺序传进来的值 类型,增加数量,是否显示动画</param>
    /// <returns></returns>
    private bool Combo_AddNumByType(object[] args)
    {
        Enum_Evaluate evaluate = (Enum_Evaluate)(int)args[0];
        int num = 0;
        int add_num = Convert.ToInt32(args[1]);
        bool is_scrollbar = Convert.ToBoolean(args[2]);
        // A grade outside these four cases leaves every tally unchanged and num at 0, but the
        // combo update below still runs.
        switch (evaluate)
        {
            case Enum_Evaluate.PERFECT:
                _perfectNum += add_num;
                num = _perfectNum;
                break;
            case Enum_Evaluate.GREAT:
                _greatNum += add_num;
                num = _greatNum;
                break;
            case Enum_Evaluate.GOOD:
                _goodNum += add_num;
                num = _goodNum;
                break;
            case Enum_Evaluate.MISS:
                _missNum += add_num;
                num = _missNum;
                break;
        }

        // This is a direct call rather than a dispatch, so the combo has changed before the tally
        // event below goes out.
        Combo_AddComboNum(new object[]{evaluate, add_num, is_scrollbar });

        // Sends the grade with its new running total, not the increment.
        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComboUI_ChangeEvaluateNum.ToString(), evaluate, num));

        return true;
    }

    #endregion
}
