/*
 * Base for request senders; it grabs the ConnectionProxy singleton when constructed, and both
 * execute overloads only log an error if it is null.
 */
using UnityEngine;
using melbeVo.Net;

public class BaseRqst {

	protected ConnectionProxy connection = ConnectionProxy.instance;

	public BaseRqst()
	{

	}
	
	public virtual void execute()
	{
		var isConnect = connection != null;
		
		if(!isConnect)DebugTool.LogError("BaseReq => 没有实例化!");
	}

	public virtual void execute(IData data)
	{
		var isConnect = connection != null;
		
		if(!isConnect)DebugTool.LogError("BaseReq => 没有实例化!");
	}

	
}
