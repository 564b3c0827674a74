/*
 * Integration choices numbered 0 to 11 in declaration order, with Manual at 0 as the default
 * value.
 */
namespace WinApp.Common
{
    public enum ErpHandlerType
    {
        Manual = 0,
        LeMengRetail = 1,
        LeMengQt = 2,
        JPOS = 3,
        FruitPos = 4,
        BYCloudZM = 5,
        ZlPos = 6,
        SyPos = 7,
        XzPos = 8,
        KmPos = 9,
        FpPos = 10,
        KeMaiV9 = 11,
    }
}
