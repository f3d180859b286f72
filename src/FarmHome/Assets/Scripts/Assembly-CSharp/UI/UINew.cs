/// <summary>
/// Two enums: player gender, which defaults to UNKNOW (0), and platform tags.
/// </summary>
public enum Gender
{
    UNKNOW,//未知
    MALE,//男性
    FEMALE, //女性
 }
 public enum PLAT_FORM
 {
     baidu,
     test,
     P_CALVADOR,
     P_TENCENT,
     p4399,
     P_EASTNET,
 }
