/*
 * Three remote package flags stored in a byte, valued 0 to 2.
 */
namespace Assets.Script
{
    public enum Enum_AssetBundlePartFlag : byte
    {
        RemotePackage1,
        RemotePackage2,
        RemotePackage3
    }
}
