/*
 * Layer names with int values 0, 5 and 8 to 25, leaving 1 to 4 and 6 to 7 unnamed.
 */
namespace Assets.Script
{
    public enum Enum_Layer : int
    {
        Default = 0,
        UI = 5,
        Floor = 8,
        FeedFSM = 9,
        ActThings = 10,
        PetShadow = 11,
        FlareLayer = 12,
        Animals = 13,
        Stage = 14,
        /// <summary>
        /// pet1 to pet5 take the consecutive values 15 to 19.
        /// </summary>
        pet1 = 15,
        pet2 = 16,
        pet3 = 17,
        pet4 = 18,
        pet5 = 19,
        UIPet = 20,
        Wall = 21,
        LeftWall = 22,
        RightWall = 23,
        Furniture = 24,
        ActiveFurniture = 25,
    }
}
