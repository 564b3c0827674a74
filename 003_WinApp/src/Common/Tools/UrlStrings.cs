namespace WinApp.Common.Tools
{
    /// <summary>
    /// 云端接口路径
    /// </summary>
    public static class UrlStrings
    {
        public const string GetAllConfig = "/pos/GetAllConfig";
    }
}
