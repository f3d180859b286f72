/// <summary>
/// 无参数的回调
/// </summary>
public delegate void CallBack();
