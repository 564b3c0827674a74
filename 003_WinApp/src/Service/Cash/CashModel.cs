namespace WinApp.Service.Cash
{
    public static class CashModel
    {
        /// <summary>
        /// 收银窗口截图文件名前缀
        /// </summary>
        public const string ImgNamePrefix = "Cash_";
    }
}
