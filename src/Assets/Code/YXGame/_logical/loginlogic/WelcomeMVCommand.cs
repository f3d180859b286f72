/*
 * Executing the command adds WelComeMovie to the main camera's object, which then plays the
 * opening movie.
 */
using melbeVo;
using melbeVo.Net;
using proto;
using UnityEngine;


public class WelcomeMVCommand : CommandBasic
{
	public WelcomeMVCommand():base()
	{
	}
	protected override void OnExecute(IEvent evt)
	{
        GameObject go = Camera.main.gameObject;
		go.addCompTo<WelComeMovie> ();
    }

	public override void OnCreate()
	{
	}

	protected override void OnDispose()
	{
	}
}
