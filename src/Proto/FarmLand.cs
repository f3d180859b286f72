// Data type of the game protocol: one farm land of the player (the farm query and the farm requests answer with it).
using ProtoBuf;

namespace proto
{
    [ProtoContract]
    public class FarmLand
    {
        [ProtoMember(1)] public uint id;
        [ProtoMember(2)] public uint item_id;
        [ProtoMember(3)] public long time;
    }
}
