using WinApp.Resource;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 按键名取界面文字，资源里没有时返回键名
    /// </summary>
    public static class LanguageHelper
    {
        public static string Lang(string key) => Language.ResourceManager.GetString(key, Language.Culture) ?? key;
    }
}
