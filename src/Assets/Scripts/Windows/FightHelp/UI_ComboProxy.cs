/*
 * Named proxy for the combo UI; its create and dispose hooks are empty.
 */
using UnityEngine;
using melbeVo;

public class UI_ComboProxy :ProxyBasic
{
	public UI_ComboProxy (string name) : base (name)
	{
	}

	public override void OnCreate ()
	{
	}

	public override void OnDispose ()
	{
	}	
}
