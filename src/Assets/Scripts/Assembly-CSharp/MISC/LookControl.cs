using UnityEngine;

public enum LookType
{
	Free,		//自由锁定，移动至目标后失效
	Camera,		//锁定在摄像机上
	NormalCamera,//自由锁定在摄像机上
	Tar,		//锁定目标跟随，自由移动
	Feed,		//食物跟随，移动至目标后失效
    PlayWithHost,// 玩玩具的过程朝向玩玩具的物品
    LookAtPos,  //看向指定坐标点，移动时朝向前方，锁定在某个点
}

/// <summary>
/// LookType.Free and LookBoundaryMode.Free are different values of separate types, so write them
/// qualified.
/// </summary>
public enum LookBoundaryMode
{
	Keep,
	Forward,
	Free,
}
