/*
 * Two atlas entry sources, FromMake valued 0 and FromAtlas valued 1.
 */
namespace Assets.Script
{
    public enum Enum_EnterAtlasType
    {
        FromMake,
        FromAtlas,
    }
}
