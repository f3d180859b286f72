/*
 * Camera controller that sets upOffset to 0.21 after base start-up and updates each frame through
 * the base mobile path.
 */
using UnityEngine;
using melbeVo;

public class CameraCtrEx : CameraCtr
{
    protected override void GameStart()
    {
        base.GameStart();

        this.upOffset = 0.21f;
    }

    protected override void GameUpdate()
    {
        base.UpdateOnMobile();
    }

    protected override void GameLateUpdate()
    {
        base.GameLateUpdate();
    }
}
