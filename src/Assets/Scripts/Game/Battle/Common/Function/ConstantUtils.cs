/*
 * Maps IDs to prefab names from DataBase tables: head icons are keyed by the numeric ID plus 100
 * ("5" reads "105"), and grade 0 yields an empty background name.
 */
using System;

public class ConstantUtils
{
    public ConstantUtils ()
    {

    }

    //peak match
    public static string GetIconNameByID (string iconID)
    {
        iconID = (100 + Convert.ToInt32 (iconID)).ToString ();
        PlayerHeadVO pvo = DataBase.GetData<PlayerHeadVO> (iconID);
        return pvo.prefab;
    }

    public static string GetBgIconByID (int _grade)
    {
        if (_grade == 0) {
            return "";
        }
        PvpVO pvo = DataBase.GetData<PvpVO> (_grade.ToString ());
        return pvo.prefab1;
    }
}
