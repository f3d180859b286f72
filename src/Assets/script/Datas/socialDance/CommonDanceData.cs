/*
 * Holds how the player entered a dance scene and which map to show.
 */
using System.Runtime.CompilerServices;
using proto;
using melbeVo;

public class CommonDanceData : IData
{
    public Enum_PetOutType enterType;
    public ChatData.ShowData showData;
}
