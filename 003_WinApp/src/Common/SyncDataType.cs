/*
 * Sync kinds 0 to 4, with Manual as the default 0.
 */
namespace WinApp.Common
{
    public enum SyncDataType
    {
        Manual = 0,
        Data = 1,
        Auto = 2,
        Cloud = 3,
        PriceTag = 4
    }
}
