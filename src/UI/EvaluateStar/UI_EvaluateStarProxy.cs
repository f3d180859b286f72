/*
 * Named proxy for the rating command; it holds no state and its hooks do nothing.
 */
using melbeVo;
using UnityEngine;

public class UI_EvaluateStarProxy : ProxyBasic
{
    public UI_EvaluateStarProxy(string name) : base(name)
    {
    }

    public override void OnCreate()
    {
    }

    public override void OnDispose()
    {
    }
}
