/*
 * Builds a serializable snapshot of a location-based map from a walk-map query reply and turns it
 * into JSON with Unity's JsonUtility. The reply's mines become treasure entries and its players
 * become player entries, with coordinates stored as strings and sex reduced to 1 for male and 0
 * otherwise. LBS_Map's constructors create all three members before doing anything else, so a null
 * reply still gives an empty but complete map. GetTestMapData builds a fixed sample map with the
 * same shape.
 */
using System;
using System.Collections.Generic;
using proto;
using melbeVo;

[Serializable]
public class LBS_Map
{
    public LBS_Mine mine;
    public List<LBS_Player> playerList;
    public List<LBS_Treasure> treasureList;

    public LBS_Map()
    {
        mine = new LBS_Mine();
        playerList = new List<LBS_Player>();
        treasureList = new List<LBS_Treasure>();
    }

    /// <summary>
    /// Lists start empty and are filled in reply order; a null reply returns the map with only the
    /// local player data.
    /// </summary>
    public LBS_Map(SNS_WALK_QUERY_MAP_RSP rsp)
    {
        mine = new LBS_Mine();
        playerList = new List<LBS_Player>();
        treasureList = new List<LBS_Treasure>();
        if (rsp == null)
        {
            return;
        }
        foreach (WalkMine item in rsp.mines)
        {
            treasureList.Add(new LBS_Treasure(item));
        }
        foreach (WalkPlayer item in rsp.players)
        {
            playerList.Add(new LBS_Player(item));
        }
    }
}


[Serializable]
public class LBS_Mine
{ 
    public uint id;
    public int sex;
    public int sp;

    /// <summary>
    /// Reads the current player at construction time, so any LBS_Map needs GameProxy.m_PlayerInfo
    /// and a current pet already in place.
    /// </summary>
    public LBS_Mine()
    {
        id = GameProxy.m_PlayerInfo.playervo.id;
        sex = LBSUtil.SexServer2Objc(GameProxy.m_PlayerInfo.PlayerSex);
        sp = GameProxy.m_PlayerInfo.GetCurPet().sp;
    }
}

[Serializable]
public class LBS_Player
{
    public uint id;
    public int sex;
    public int level;
    public string nickName;
    public int isFriend;
    public string lat;
    public string lon;
    public LBS_Player()
    {

    }
    public LBS_Player(WalkPlayer player)
    {
        // A null player leaves every field at its default: id 0 and null strings.
        if(player==null)
        {
            return;
        }
        id = player.id;
        sex = LBSUtil.SexServer2Objc(player.sex);
        level = player.lev;
        nickName = player.nickname;
        // The bool is stored as 1 or 0 to match the int field.
        isFriend = player.is_friend ? 1 : 0;
        lat = player.location.lat.ToString();
        lon = player.location.lng.ToString();
    }
}

[Serializable]
public class LBS_Treasure
{
    public uint id;
    public string lat;
    public string lon;
    public LBS_Treasure()
    {

    }
    public LBS_Treasure(WalkMine mine)
    {
        if(mine==null)
        {
            return;
        }
        id = mine.id;
        lat= mine.location.lat.ToString();
        lon = mine.location.lng.ToString();
    }
}

public static class LBSUtil
{
    /// <summary>
    /// The server value is normalized by CheckSex first, so SEX_MALE gives 1 and every other value
    /// gives 0.
    /// </summary>
    public static int SexServer2Objc(SEX sex)
    {
        sex = ConvertDataMgr.CheckSex(sex);
        return (sex == SEX.SEX_MALE) ? 1 : 0;
    }

    public static String MapData2Json(LBS_Map data)
    {
        // JsonUtility writes the public fields of the [Serializable] classes, which is why all map
        // types carry that attribute.
        return UnityEngine.JsonUtility.ToJson(data);
    }

    public static LBS_Map GetTestMapData()
    {
        LBS_Map data = new LBS_Map();

        data.playerList.Add(new LBS_Player
        {
            id = 100,
            sex = 0,
            level = 10,
            nickName = "p0",
            isFriend = 0,
            lat = "31.132495",
            lon = "121.403926",
        });

        data.playerList.Add(new LBS_Player
        {
            id = 101,
            sex = 1,
            level = 11,
            nickName = "p1",
            isFriend = 1,
            lat = "31.130963",
            lon = "121.402971",
        });

        data.treasureList.Add(new LBS_Treasure
        {
            id = 1,
            lat = "31.132433",
            lon = "121.402718"
        });

        data.treasureList.Add(new LBS_Treasure
        {
            id = 2,
            lat = "31.131181",
            lon = "121.403832"
        });

        data.treasureList.Add(new LBS_Treasure
        {
            id = 3,
            lat = "31.130118",
            lon = "121.401757"
        });

        data.treasureList.Add(new LBS_Treasure
        {
            id = 4,
            lat = "31.131834",
            lon = "121.399107"
        });

        return data;
    }
}
