/*
 * Message levels 0 to 3, with Info as the default 0.
 */
namespace WinApp.Common;

public enum MsgType
{
    Info = 0,
    Success = 1,
    Warm = 2,
    Error = 3,
}
