namespace WinApp.Common
{
    /// <summary>
    /// 键盘按键标记与消息标识
    /// </summary>
    public static class Constants
    {
        public const string Clear = "Clear";
        public const string Delete = "Delete";
        public const string EnterKey = "Enter";

        /// <summary>
        /// 选品键盘输入的文字
        /// </summary>
        public const string KeyboardInput = "KeyboardInput";

        /// <summary>
        /// 选品键盘的搜索结果，送往学习窗口的商品列表
        /// </summary>
        public const string KeyboardSelectionChanged = "KeyboardSelectionChanged";

        /// <summary>
        /// 主窗口键盘的搜索结果，送往主窗口的商品列表
        /// </summary>
        public const string KeyboardSearchProductsMessage = "KeyboardSearchProductsMessage";

        public const string JuHeUrl = "JuHeUrl";
        public const string JuHeCode = "JuHeCode";
        public const string ErpUrl = "ErpUrl";
        public const string ErpToken = "ErpToken";
        public const string CsmUrl = "CsmUrl";
        public const string CsmToken = "CsmToken";

        public static class MessageType
        {
            /// <summary>
            /// 主窗口选中商品后打开改价，MainWindow 以此标识发送商品卡片
            /// </summary>
            public const string POSPrductInfo = "ChangePriceToken";

            public const string SearchSkuPrice = "SearchSkuPrice";

            /// <summary>
            /// 永久改价后按数量重算总价所用的数量（一件），ComputerCount 按数字读取
            /// </summary>
            public const string AddNum = "1";
        }
    }

    /// <summary>
    /// 学习窗口的消息标识
    /// </summary>
    public static class AppModule
    {
        public const string MsgLocalProductData = Constants.KeyboardSelectionChanged;

        /// <summary>
        /// 左侧商品列表选中变化，已学商品列表按此筛选
        /// </summary>
        public const string MsgLeftProductListSelectChange = AppConstants.SkuCodeFilterToken;
    }

    /// <summary>
    /// 主窗口的消息标识
    /// </summary>
    public static class PosWindow2
    {
        public const string CLOSE_SEARCH_SETTING_VIEW = "CloseSearchSettingView";
        public const string RESET_SEARCH_CONDITION_VIEW = "ResetSearchConditionView";
    }

    public static class SKUSearchView
    {
        public const string SHOW_SEARCH_PRODUCT_LIST = Constants.KeyboardSearchProductsMessage;
    }

    public static class ConstEvents
    {
        public const string WINDOW_FROM_LOGIN_TO_MAIN = "WindowFromLoginToMain";
    }
}

namespace WinApp.View
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class Constant
    {
        public const string Step1_OneClickSetup_button3 = "正在设置";
        public const string Step1_OneClickSetup_button4 = "设置完成";
        public const string Error = "错误：";
    }
}
