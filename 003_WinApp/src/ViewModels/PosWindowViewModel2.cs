/*
 * A WPF view model for the weighing checkout screen: it turns SKU codes into product cards, pages
 * them six at a time and keeps the tip text, weight display and window height in step with scale
 * events and messenger notifications. Search results arrive as a list of codes through
 * WeakReferenceMessenger, pass through MatchingService, are capped at 50 and become cards in
 * ProductCards. The page count derived from them drives TotalProductsPageCountChanged, which
 * resets curIndex and asks PageTurnUtils for the page held in CurProductCards. Replacing or
 * editing that page runs ProductCards_CollectionChanged, which sets the default image, the tip and
 * the edit button. Scale readings re-price the weight-priced cards on the current page, and pause,
 * title, edit and price-mode properties react through the toolkit's generated On...Changed hooks.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using NORVANOR.Common.Enums;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Extern;
using WinApp.Models;
using WinApp.Resource;
using WinApp.Service;

namespace WinApp.ViewModels
{
    /// <summary>
    /// 商品购物结账界面视图模型类
    /// 
    /// 使用 CommunityToolkit.Mvvm 库实现MVVM模式，继承自ObservableObject以支持属性变更通知
    /// 管理称重商品的匹配与搜索结果展示、商品卡片分页以及界面状态
    /// </summary>
    [Export]
    public partial class PosWindowViewModel2 : ObservableObject
    {
        /// <summary>
        /// 一页记录最大显示数量
        /// </summary>
        private int _pageCount = 6;
        /// <summary>
        /// NumPerPage exposes _pageCount, which is 6 after construction and has only a private
        /// setter, so every page count in this class divides by 6: 13 cards give Math.Ceiling(13 /
        /// 6.0) = 3 pages.
        /// </summary>
        public int NumPerPage
        {
            get
            {
                return this._pageCount;
            }
            private set
            {
                this._pageCount = value;
            }
        }

        /// <summary>
        /// 当前键盘占用的高度
        /// </summary>
        public double currentKeyboardHeight;

        /// <summary>
        /// 当前学习模式
        /// </summary>
        internal Solvinix.JalsaDexPb.LearningMode learningMode;

        /// <summary>
        /// 初始化PosWindowViewModel2的新实例
        /// 构造函数，初始化所有属性的默认值，设置窗口大小，创建各种集合对象，并订阅必要的事件和消息
        /// </summary>
        public PosWindowViewModel2()
        {
            _pageCount = 6;
            ProductCards = new ObservableCollection<ProductionCardModel>();
            // The backing field is assigned directly, so the generated OnCurProductCardsChanged
            // hook does not run here; the CollectionChanged subscription for this first collection
            // is therefore made by hand further down.
            curProductCards = new ObservableCollection<ProductionCardModel>();

            MinHeight = AppConstants.POS_MIN_Height;
            MinWidth = AppConstants.POS_MIN_WIDTH;

            IsShowDefaultImage = true;
            InfoActiveCode = Device.Instance.ActiveCode;
            ApplicationInformation appV = ApplicationInformation.Instance;
            AppVersion = appV.Version;
            ExternalStoreCode = Device.Instance.ShopInfo.ExternalCode;
            string deviceName = string.IsNullOrEmpty(Device.Instance.ShopInfo.ScaleAlias) && Device.Instance.IPAddressList.Count > 0 ? Device.Instance.IPAddressList[0].Split('.')[3] : Device.Instance.ShopInfo.ScaleAlias;
            DeviceName = deviceName;
            ProductCount = SkuService.SkuCache.Count;
            // "无网络" is shown when the device reports no IP address.
            IPAddress = Device.Instance.IPAddressList.Count > 0 ? Device.Instance.IPAddressList[0] : "无网络";
            LastUpdateTime = Settings.Instance.LastSyncTime;
            LastLearnDateSyncTime = Settings.Instance.LastLearnDateSyncTime;
            IsShowPriceButton = Settings.Instance.IsShowPriceButton;
            IsShowDeleteButton = Settings.Instance.IsShowDeleteButton;
            IsShowPeeledButton = Settings.Instance.IsShowPeeled;
            // Assigning the field rather than IsTempChecked skips OnIsTempCheckedChanged, so
            // ChangePriceMode keeps its default value and the shared ChangePriceViewModel is not
            // touched until the flag next changes.
            isTempChecked = true;
            AppOperateTipInfo = Language.TipWindowHint_PutProduct;
            IsForeverChangePriceEnabled = Settings.Instance.SyncEnable;
            // Any ApiBaseUrl other than the built-in constant is treated as a test environment.
            IsTestEnvironment = Settings.Instance.ApiBaseUrl != AppConstants.ApiBaseUrl;
            IsDemoType = Settings.Instance.DemoModeSwitch;
            // The base height is 431; with the keyboard open its configured height is added, so a
            // KeyboardHeight of 300 gives 731. UpdateActualHeight repeats this rule.
            ActualHeight = Settings.Instance.IsKeyboardOpen ? 431 + Settings.Instance.KeyboardHeight : 431;

            // Needed because the field assignment above bypassed the property hook; later page
            // replacements move this handler in OnCurProductCardsChanged.
            this.CurProductCards.CollectionChanged += ProductCards_CollectionChanged;
            // Every reading from the scale singleton runs Weight_Listener, which re-prices the
            // current page's weight-priced cards.
            Extern.Weight.Instance.WeightEvent += Weight_Listener;

            var title = Models.Device.Instance.ShopInfo.Name;
            // Null or whitespace shop names become an empty string; OnTitleShowChanged reads
            // value.Length, so the title is never set to null here.
            TitleShow = string.IsNullOrWhiteSpace(title) ? string.Empty : title;
            CurWeight = "0.000";
            CurWeightStatusString = "∅";
            CurWeightStatus = WeightStatus.Stable;
            // GetAssemblyBitmapImage returns the image together with a flag, and the logo is
            // displayed only when that flag is false.
            var (logo, iszero) = WinApp.Common.ImageHelper.GetAssemblyBitmapImage("Resources/Images/daltenia.png");
            LogoImg = logo;
            IsShowLogo = !iszero;

            var (leftlogo, isLeftLogoZero) = ImageHelper.GetAssemblyBitmapImage("Resources/Images/left_logo.png");
            LeftLogoImg = leftlogo;
            IsShowLeftLogo = !isLeftLogoZero;

            SearchString = "";
            IsOpenKeyWindow = WinApp.Class.Settings.Instance.IsKeyboardOpen;
            // ProductCards is replaced by another empty collection, so the page count below is
            // computed from zero cards.
            ProductCards = new ObservableCollection<ProductionCardModel>();
            // 计算总页数
            TotalProductsPageCount = (int)Math.Ceiling((double)ProductCards.Count / NumPerPage);
            // The three registrations use string tokens defined on PosWindow2 and SKUSearchView;
            // WeakReferenceMessenger holds this recipient weakly, so registering does not by
            // itself keep the view model alive.
            WeakReferenceMessenger.Default.Register<string, string>(this, PosWindow2.CLOSE_SEARCH_SETTING_VIEW, OnCloseSearchSettingView);
            WeakReferenceMessenger.Default.Register<string, string>(this, PosWindow2.RESET_SEARCH_CONDITION_VIEW, CloseKeyboard);
            WeakReferenceMessenger.Default.Register<List<string>, string>(this, SKUSearchView.SHOW_SEARCH_PRODUCT_LIST, ShowSearchProductList);
            // An inactive device shows "----" with the Error status from the start, and
            // OnIsPauseChanged later leaves this display alone for such a device.
            if (!Models.Device.Instance.IsActivated)
            {
                CurWeight = "----";
                CurWeightStatus = WeightStatus.Error;
                CurWeightStatusString = Common.Tools.Utils.GetDescription(WeightStatus.Error);
            }
            this.PeelWeight = Settings.Instance.PresetPeelWeight;
        }

        /// <summary>
        /// 计量器(秤)数据监听事件处理
        /// 当接收到新的称重数据时，按重量更新计重商品卡片的总价
        /// </summary>
        /// <param name="weight">当前称重重量(单位：克)</param>
        /// <param name="weightState">当前称重设备状态</param>
        private void Weight_Listener(int weight, NORVANOR.Common.Enums.WeightStatus weightState)
        {
            // Only cards on the current page are re-priced, and weightState is not consulted.
            foreach (var productCard in this.CurProductCards)
            {
                // Count-priced cards have no weight-based total and are skipped.
                if (productCard.PriceUnit != PriceUnit.Count)
                {
                    // weight is in grams, so it is divided by 1000 before multiplying by the
                    // card's price, and the amount from GetAmount is divided by 100 for display;
                    // for 1500 g at a Price of 1280, 1.5 × 1280 = 1920 goes to GetAmount, and a
                    // result of 1920 shows as "19.20".
                    var totalPrice = Utils.GetAmount(weight / 1000m * (decimal)productCard.Price);
                    productCard.TotalPrice = $"{totalPrice / 100m:0.00}";
                }
            }
        }

        /// <summary>
        /// 称重数据属性
        /// 存储当前称重值
        /// </summary>
        public int weight_g = 0;

        /// <summary>
        /// ShopName is a plain property without change notification; it is filled from
        /// OnTitleShowChanged.
        /// </summary>
        private string shopName;

        /// <summary>
        /// 门店名称属性
        /// 获取或设置当前门店的名称
        /// </summary>
        public string ShopName
        {
            get
            {
                return shopName;
            }

            set
            {
                shopName = value;
            }
        }

        /// <summary>
        /// 当前页商品卡片集合改变事件处理
        /// 当前页商品卡片发生增删时更新UI状态和显示提示信息
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void ProductCards_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // sender and e are not read, which lets OnCurProductCardsChanged call this handler
            // directly with a null argument; an empty page shows the default image.
            IsShowDefaultImage = CurProductCards.Count == 0;
            if (CurProductCards.Count == 0)
            {
                // With no cards, a weight above Settings.MinWeight means something lies on the
                // scale without a match, so the waiting message is shown; at or below that
                // threshold the put-product hint is shown.
                if (this.weight_g > Settings.Instance.MinWeight)
                {
                    AppOperateTipInfo = "未检测到匹配商品等待匹配添加";
                }
                else
                {
                    AppOperateTipInfo = Language.TipWindowHint_PutProduct;
                }
            }
            else
            {
                AppOperateTipInfo = Language.TipWindowHint_SelectProduct;
            }
            // When the edit button is disabled in settings, IsShowEditButton is left as it is
            // rather than forced off.
            if (Settings.Instance.IsShowEditButton)
            {
                IsShowEditButton = CurProductCards.Count > 0;
            }
        }

        /// <summary>
        /// 关闭搜索设置视图时更新搜索关键词
        /// </summary>
        /// <param name="recipient">消息接收者</param>
        /// <param name="searchText">搜索关键词</param>
        void OnCloseSearchSettingView(object recipient, string searchText)
        {
            // An empty result also clears edit mode; if IsEditChecked was true, that change runs
            // OnIsEditCheckedChanged, which refreshes the current page.
            if (string.IsNullOrEmpty(searchText))
            {
                IsEditChecked = false;
                SearchString = "";
                return;
            }
            SearchString = searchText;
        }

        /// <summary>
        /// 关闭数字键盘并恢复主窗口高度
        /// </summary>
        /// <param name="recipient">消息接收者</param>
        /// <param name="message">消息内容</param>
        void CloseKeyboard(object recipient, string message)
        {
            // The persisted setting and the bound flag are cleared in one statement, then the
            // height is restored synchronously on the UI thread through Dispatcher.Invoke.
            IsOpenKeyWindow = Settings.Instance.IsKeyboardOpen = false;
            Application.Current.Dispatcher.Invoke(RestoreMainWindowHeight);
        }

        /// <summary>
        /// 恢复主窗口的最小高度并减去键盘占用的高度
        /// </summary>
        void RestoreMainWindowHeight()
        {
            // The minimum is lowered first because WPF does not let Height go below MinHeight;
            // with a larger minimum still set, the subtraction below would be held back.
            Application.Current.MainWindow.MinHeight = AppConstants.POS_MIN_Height;
            Window mainWindow = Application.Current.MainWindow;
            // currentKeyboardHeight is subtracted as it stands: a 731 high window with a 300
            // keyboard becomes 431, and with a value of 0 the height stays unchanged.
            mainWindow.Height = mainWindow.Height - currentKeyboardHeight;
        }

        /// <summary>
        /// 全部商品卡片集合
        /// 观察者模式(数据列表集合)，当集合改变时，页面控件(重新)绑定
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ProductionCardModel> productCards;

        /// <summary>
        /// 当前页面记录集合
        /// 页面控件(重新)绑定
        /// </summary>
        [ObservableProperty]
        ObservableCollection<ProductionCardModel> curProductCards;

        /// <summary>
        /// Runs only when the property is set to a different instance; it moves the
        /// CollectionChanged handler so that only the displayed page's collection is watched.
        /// </summary>
        partial void OnCurProductCardsChanged(ObservableCollection<ProductionCardModel> oldValue, ObservableCollection<ProductionCardModel> newValue)
        {
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= ProductCards_CollectionChanged;
            }
            if (newValue != null)
            {
                newValue.CollectionChanged += ProductCards_CollectionChanged;
                // A new page raises no CollectionChanged of its own, so the tip and the edit
                // button follow it here.
                ProductCards_CollectionChanged(newValue, null);
            }
        }

        /// <summary>
        /// 表示当前的重量数值
        /// </summary>
        [ObservableProperty]
        string curWeight;

        /// <summary>
        /// 表示当前的重量单位
        /// </summary>
        [ObservableProperty]
        string curWeightUnit;

        /// <summary>
        /// 表示当前称重设备的状态信息
        /// </summary>
        [ObservableProperty]
        string curWeightStatusString;

        /// <summary>
        /// 表示当前的称重状态(如稳定、不稳定等)
        /// </summary>
        [ObservableProperty]
        WeightStatus curWeightStatus;

        /// <summary>
        /// 表示是否启用下一步操作
        /// </summary>
        [ObservableProperty]
        bool isNextStep;

        /// <summary>
        /// 表示系统或应用程序的LOGO图像资源
        /// </summary>
        [ObservableProperty]
        BitmapSource logoImg;

        /// <summary>
        /// 表示系统或应用程序的左侧LOGO图像资源
        /// </summary>
        [ObservableProperty]
        BitmapSource leftLogoImg;

        /// <summary>
        /// 搜索结果
        /// </summary>
        [ObservableProperty]
        int searchResultant;

        /// <summary>
        /// 用户输入的搜索关键词
        /// </summary>
        [ObservableProperty]
        string searchString;

        /// <summary>
        /// 当前展示页索引
        /// </summary>
        [ObservableProperty]
        int curProductsPageIndex;

        /// <summary>
        /// 总商品页数
        /// </summary>
        [ObservableProperty]
        int totalProductsPageCount;

        /// <summary>
        /// The generated hook fires only on a real change and forwards to the public method so that
        /// paging resets as well.
        /// </summary>
        partial void OnTotalProductsPageCountChanged(int value)
        {
            TotalProductsPageCountChanged(value);
        }

        /// <summary>
        /// 表示总商品页数变更时的处理方法
        /// </summary>
        public void TotalProductsPageCountChanged(int value)
        {
            // Called both from the hook and directly. When the value differs, the assignment
            // re-enters through OnTotalProductsPageCountChanged and runs this method once with the
            // now equal value, then the outer call continues; going from 1 to 3 pages, the page
            // refresh below runs twice, while calling with the current value runs it once.
            if (TotalProductsPageCount != value)
            {
                TotalProductsPageCount = value;
            }
            // The next-page step is enabled only for two or more pages: 7 cards give 2 pages and
            // enable it, while 6 cards give 1 page.
            IsNextStep = value > 1;
            // Paging restarts at index 0, and the refresh flag is passed so that the page is
            // rebuilt for the new list instead of advancing.
            curIndex = 0;
            NextPageButtonClick(true);
        }

        /// <summary>
        /// 显示搜索结果
        /// </summary>
        /// <param name="recipient">消息接收者</param>
        /// <param name="skuCodes">搜索到的商品编码</param>
        void ShowSearchProductList(object recipient, List<string> skuCodes)
        {
            // The work runs synchronously on the UI thread because it changes collections that the
            // view binds to.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Both lists are emptied first; clearing CurProductCards raises CollectionChanged
                // and updates the tip and default image.
                ProductCards.Clear();
                CurProductCards.Clear();
                // For an empty result the next-page step is disabled, and the method returns
                // before the page count and learningMode are touched.
                if (skuCodes.Count == 0)
                {
                    IsNextStep = false;
                    return;
                }
                int count = 0;
                // count rises only for codes found in SkuCache, and the loop stops at the 51st
                // such code, so at most 50 codes are tried; a deleted SKU still uses one of those
                // 50 slots even though CreateProductCard returns null for it.
                foreach (var item in MatchingService.FilterActiveSkuCodes(skuCodes))
                {
                    if (SkuService.SkuCache.ContainsKey(item))
                    {
                        count++;
                        if (count > 50)
                        {
                            break;
                        }
                        var productCard = CreateProductCard(item, isSearched: true);
                        if (productCard != null)
                        {
                            ProductCards.Add(productCard);
                        }
                    }
                }
                // Marks the cards now listed as coming from a search.
                learningMode = Solvinix.JalsaDexPb.LearningMode.Search;
                // 50 cards give Math.Ceiling(50 / 6.0) = 9 pages; the direct call resets to the
                // first page even when the count is unchanged.
                int totalPages = (int)Math.Ceiling((double)ProductCards.Count / NumPerPage);
                TotalProductsPageCountChanged(totalPages);
            });
        }

        /// <summary>
        /// 获取商卡实体
        /// </summary>
        /// <param name="code">商品编码</param>
        /// <param name="isSearched">是否来自搜索</param>
        /// <returns>商品卡片，商品不存在或已删除时返回null</returns>
        internal ProductionCardModel CreateProductCard(string code, bool isSearched = false)
        {
            // Returns null for codes not in the cache or marked deleted, and callers skip null.
            var sku = SkuService.GetSkuFromCache(code);
            if (sku == null || sku.IsDeleted == DeleteState.ISDELETED)
            {
                return null;
            }
            bool hasImage = false;
            // WorkPath and IconPath are concatenated without adding a separator; ImageShow is true
            // only when that file exists, but Path keeps the built path either way and stays as
            // IconPath when that is null or empty.
            var fullPath = AppConstants.WorkPath;
            var path = sku.IconPath;
            if (!string.IsNullOrEmpty(path))
            {
                path = fullPath + path;
                hasImage = System.IO.File.Exists(path);
            }

            // Settings are read at creation, so later changes to IsShowBarcode or IsShowPrice only
            // affect cards built afterwards; ShowCode is the item number when barcodes are shown,
            // otherwise the SKU code.
            return new ProductionCardModel
            {
                Code = sku.SkuCode,
                ShowCode = Settings.Instance.IsShowBarcode ? sku.SkuItemNo : sku.SkuCode,
                Title = sku.SkuName,
                ImageShow = hasImage,
                Path = path,
                PriceDetail = $"{Common.Tools.Utils.GetDisplayPriceString(sku.Price, sku.PriceUnit, sku.UnitName)}",
                Price = sku.Price,
                PriceUnit = sku.PriceUnit,
                State = sku.Status,
                IsSearched = isSearched,
                ShowPrice = Settings.Instance.IsShowPrice
            };
        }

        /// <summary>
        /// 将重量显示重置为初始状态
        /// </summary>
        internal void ResetWeightDisplay()
        {
            // Unlike the paused display, this keeps the Stable status and "∅" while the value
            // reads "----".
            CurWeight = "----";
            CurWeightStatusString = "∅";
            CurWeightStatus = WeightStatus.Stable;
        }

        /// <summary>
        /// 键盘开关切换后（Settings.IsKeyboardOpen 已更新）更新界面高度
        /// </summary>
        internal void IsOpenKeyWindowChanged() => UpdateActualHeight();

        /// <summary>
        /// 根据键盘是否打开更新界面高度
        /// </summary>
        internal void UpdateActualHeight()
        {
            // Reads the saved setting, not IsOpenKeyWindow, so the setting must be updated before
            // this is called; 431 is the height without a keyboard.
            ActualHeight = Settings.Instance.IsKeyboardOpen ? 431 + Settings.Instance.KeyboardHeight : 431;
        }

        /// <summary>
        /// 表示当前页的索引号
        /// </summary>
        int curIndex = 0;

        /// <summary>
        /// 翻到上一页
        /// </summary>
        public void ForePageButtonClick()
        {
            // curIndex is passed by ref so PageTurnUtils can move it, then it is copied to
            // CurProductsPageIndex; assigning a new collection to CurProductCards runs
            // OnCurProductCardsChanged.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // 处理前一页按钮点击事件
                CurProductCards = PageTurnUtils.GetPreviousPage<ProductionCardModel>(ProductCards, CurProductCards, NumPerPage, TotalProductsPageCount, ref curIndex);
                CurProductsPageIndex = curIndex;
            });
        }

        /// <summary>
        /// 翻到下一页，或刷新当前页
        /// </summary>
        /// <param name="rereshCurrentPage">是否刷新当前页</param>
        public void NextPageButtonClick(bool rereshCurrentPage = false)
        {
            // Same pattern as ForePageButtonClick; rereshCurrentPage is forwarded as the refresh
            // flag, which TotalProductsPageCountChanged and OnIsEditCheckedChanged set to true.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CurProductCards = PageTurnUtils.GetNextPage<ProductionCardModel>(ProductCards, CurProductCards, NumPerPage, TotalProductsPageCount, ref curIndex, rereshCurrentPage);
                CurProductsPageIndex = curIndex;
            });
        }



        /// <summary>
        /// 是否打开数字键盘
        /// </summary>
        [ObservableProperty]
        bool isOpenKeyWindow;

        /// <summary>
        /// 是否处于暂停状态
        /// </summary>
        [ObservableProperty]
        bool isPause;

        /// <summary>
        /// 暂停状态变更时更新重量显示
        /// </summary>
        partial void OnIsPauseChanged(bool value)
        {
            // For an inactive device the "----" and Error display from the constructor stays
            // untouched whatever the pause state.
            if (!Models.Device.Instance.IsActivated)
            {
                return;
            }
            // Pausing blanks the unit and status text and shows Error; resuming calls
            // ResetWeightDisplay, so the reading stays "----" until something else updates
            // CurWeight.
            if (value)
            {
                CurWeight = "----";
                CurWeightStatus = WeightStatus.Error;
                CurWeightUnit = string.Empty;
                CurWeightStatusString = string.Empty;
            }
            else
            {
                ResetWeightDisplay();
            }
        }

        /// <summary>
        /// 窗口的最小高度约束
        /// </summary>
        [ObservableProperty]
        double minHeight;

        /// <summary>
        /// 窗口的最小宽度约束
        /// </summary>
        [ObservableProperty]
        double minWidth;

        /// <summary>
        /// 表示是否显示LOGO图像
        /// </summary>
        [ObservableProperty]
        bool isShowLogo;

        /// <summary>
        /// 表示是否显示左侧LOGO图像
        /// </summary>
        [ObservableProperty]
        bool isShowLeftLogo;

        /// <summary>
        /// 表示是否显示遮罩
        /// </summary>
        [ObservableProperty]
        bool isShowMask;

        /// <summary>
        /// 表示是否显示默认图片
        /// </summary>
        [ObservableProperty]
        bool isShowDefaultImage;

        /// <summary>
        /// 表示是否显示编辑按钮
        /// </summary>
        [ObservableProperty]
        bool isShowEditButton;

        /// <summary>
        /// 表示门店名称
        /// </summary>
        [ObservableProperty]
        string titleShow;

        partial void OnTitleShowChanged(string value)
        {
            // Titles longer than 9 characters keep their first 9 characters followed by the suffix
            // placeholder, so a 12-character name is cut to 9 plus the suffix; titles of 9 or
            // fewer pass unchanged.
            ShopName = value.Length > 9 ? value.Substring(0, 9) + "[ShopNameSuffix]" : value;
        }

        /// <summary>
        /// 激活码
        /// </summary>
        [ObservableProperty]
        string infoActiveCode;

        /// <summary>
        /// 应用程序版本
        /// </summary>
        [ObservableProperty]
        string appVersion;

        /// <summary>
        /// 门店外部编码
        /// </summary>
        [ObservableProperty]
        string externalStoreCode;

        /// <summary>
        /// 设备名称
        /// </summary>
        [ObservableProperty]
        string deviceName;

        /// <summary>
        /// 商品数量
        /// </summary>
        [ObservableProperty]
        int productCount;

        /// <summary>
        /// IPAddress
        /// </summary>
        [ObservableProperty]
        string iPAddress;

        /// <summary>
        /// 最后更新时间
        /// </summary>
        [ObservableProperty]
        string lastUpdateTime;

        /// <summary>
        /// 最后数据同步时间
        /// </summary>
        [ObservableProperty]
        string lastLearnDateSyncTime;

        /// <summary>
        /// 单项称重模式显示
        /// </summary>
        [ObservableProperty]
        bool isSingleWeightShow;

        /// <summary>
        /// 是否选中编辑
        /// </summary>
        [ObservableProperty]
        bool isEditChecked;

        /// <summary>
        /// Entering edit mode only replaces the tip; leaving it refreshes the current page, and if
        /// that yields a new page collection the tip is recomputed by
        /// ProductCards_CollectionChanged.
        /// </summary>
        partial void OnIsEditCheckedChanged(bool value)
        {
            if (value)
            {
                AppOperateTipInfo = "[EditModeTip]";
                return;
            }
            NextPageButtonClick(true);
        }

        /// <summary>
        /// 是否显示修改价格按钮
        /// </summary>
        [ObservableProperty]
        bool isShowPriceButton;

        /// <summary>
        /// 是否显示删除按钮
        /// </summary>
        [ObservableProperty]
        bool isShowDeleteButton;

        /// <summary>
        /// 是否显示去皮按钮
        /// </summary>
        [ObservableProperty]
        bool isShowPeeledButton;

        /// <summary>
        /// 去皮重量
        /// </summary>
        [ObservableProperty]
        int peelWeight;

        /// <summary>
        /// 是否显示编辑商品界面
        /// </summary>
        [ObservableProperty]
        bool isShowEditProduct;

        /// <summary>
        /// 当前选中的商品卡片
        /// </summary>
        [ObservableProperty]
        ProductionCardModel selectedProductCard;

        /// <summary>
        /// 子窗口类型
        /// </summary>
        [ObservableProperty]
        SubWindowType subWindowType;

        /// <summary>
        /// 是否是是临时改价
        /// </summary>
        [ObservableProperty]
        bool isTempChecked;

        /// <summary>
        /// Keeps this view model's ChangePriceMode and the shared ChangePriceViewModel's
        /// ChangePriceType in step: true maps to Temp and ChangeUnitPrice, false to Forever and
        /// ForeverUnitPrice.
        /// </summary>
        partial void OnIsTempCheckedChanged(bool value)
        {
            ChangePriceMode = value ? ChangePriceMode.Temp : ChangePriceMode.Forever;
            ViewModelLocator.ChangePriceViewModel.ChangePriceType = value ? ChangePriceType.ChangeUnitPrice : ChangePriceType.ForeverUnitPrice;
        }

        /// <summary>
        /// 修改价格方式
        /// </summary>
        [ObservableProperty]
        ChangePriceMode changePriceMode;

        /// <summary>
        /// 商品上架状态
        /// </summary>
        [ObservableProperty]
        string availableState;

        /// <summary>
        /// 商品上架状态是否启用
        /// </summary>
        [ObservableProperty]
        bool isAvailableEnabled;

        /// <summary>
        /// 提示信息
        /// </summary>
        [ObservableProperty]
        string appOperateTipInfo;

        /// <summary>
        /// 是否启用修改价格永久
        /// </summary>
        [ObservableProperty]
        bool isForeverChangePriceEnabled;

        /// <summary>
        /// 是否是测试环境
        /// </summary>
        [ObservableProperty]
        bool isTestEnvironment;

        /// <summary>
        /// 是否是演示类型
        /// </summary>
        [ObservableProperty]
        bool isDemoType;

        /// <summary>
        /// 界面实际高度(包含键盘占用的高度)
        /// </summary>
        [ObservableProperty]
        double actualHeight;

        /// <summary>
        /// 是否显示摄像头内容
        /// </summary>
        [ObservableProperty]
        bool isShowCamera;
    }
}
