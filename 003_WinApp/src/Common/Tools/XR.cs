namespace WinApp.Common.Tools;

/// <summary>
/// 云端接口的请求头与查询参数名
/// </summary>
public static class XR
{
    public const string DeviceSN = "deviceSN";
    public const string Timestamp = "timestamp";
    public const string displayDeviceType = "displayDeviceType";
    public const string appVersion = "appVersion";
    public const string app = "app";
    public const string appClientId = "appClientId";
    public const string PageNum = "pageNum";
    public const string PageSize = "pageSize";
    public const string skuSource = "skuSource";
    public const string requireTime = "requireTime";
    public const string syncEnable = "syncEnable";
}
