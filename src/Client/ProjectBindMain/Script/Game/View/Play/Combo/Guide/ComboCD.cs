/*
 * Switches a combo guide between a normal look and a pressed look by toggling two child objects,
 * which are looked up when the object wakes.
 */
using melbeVo;
using UnityEngine;

public class ComboCD : ViewBasic
{
    GameObject _normalGO;
    GameObject _pressGO;
    #region override
    protected override void GameAwake()
    {
        _normalGO = transform.FindChild("00").gameObject;
        _pressGO = transform.FindChild("01").gameObject;
    }
    #endregion
    #region Function
    /// <summary>
    /// 是否显示按键
    /// </summary>
    /// <param name="is_show_press">默认为false</param>
    public void isShowPress(bool is_show_press = false)
    {
        // One child is activated and the other deactivated, so exactly one of the two shows;
        // calling with no argument shows the normal one.
        UIHelper.SetActive(is_show_press, _pressGO.gameObject);
        UIHelper.SetActive(!is_show_press,_normalGO.gameObject);
    }
    #endregion
    protected override void GameOnDestroy()
    {
        
    }

    protected override void GameStart()
    {
        
    }

    protected override void GameUpdate()
    {
        
    }
}
