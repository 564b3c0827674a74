/*
 * Builds a paged list of product cards from SKU codes that arrive either through the messenger or
 * from digit keypresses. Keypresses append a digit to the shared keyboard view model's string and
 * search by item number. Both paths end in one handler that rebuilds the full list on the UI
 * thread from cached SKUs, computes the page count and shows the first page. Paging goes through
 * PageTurnUtils with a shared index passed by ref, and a chosen card is broadcast back through the
 * messenger. PageSize must be set to a positive value before any codes arrive, because it divides
 * the card count.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using WinApp.Common;
using WinApp.Service;
using WinApp.Common.Tools;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WinApp.Models;
using Serilog;
using WinApp.Extern.Transfer;
using WinApp.Class;
using WinApp.Extern.Transfer.Enums;
using Microsoft.Win32;

namespace WinApp.ViewModels;

[Export]
public partial class StudyProductListViewModel: ObservableObject
{
    #region 数据属性            
    /// <summary>
    /// Holds every matched card, while CurrentDisplayProductcards holds only the slice for the
    /// current page.
    /// </summary>
    [ObservableProperty] private ObservableCollection<SelectProductModel> productlist = new ObservableCollection<SelectProductModel>();
    /// <summary>
    /// 输入的字符串
    /// </summary>
    [ObservableProperty] private string keboardInputString;
    /// <summary>
    /// 当前的选品卡
    /// </summary>
    [ObservableProperty] private ObservableCollection<SelectProductModel> currentDisplayProductcards= new ObservableCollection<SelectProductModel>();
    /// <summary>
    /// 选品的当前页
    /// </summary>
    [ObservableProperty] private int curProductsPageIndex;
    /// <summary>
    /// 选品的页数
    /// </summary>
    [ObservableProperty] private int totalProductsPageCount;

    /// <summary>
    /// Passed by ref to PageTurnUtils; CurProductsPageIndex is copied from it after each move so
    /// the view can bind to it.
    /// </summary>
    private int productsPageIndex;

    #endregion
    #region 参数
    internal int PageSize;//选商品最大
    /// <summary>
    /// Base point for the barcode command that is added when a keypress search returns exactly one
    /// code.
    /// </summary>
    internal Point BarcodePosition = new Point(0, 0);
    #endregion
    #region 命令

    /// <summary>
    /// 页面加载
    /// </summary>
    public StudyProductListViewModel()
    {
        // Codes sent with the MsgLocalProductData token reach the list handler, with this view
        // model as the recipient argument.
        WeakReferenceMessenger.Default.Register<List<string>, string>(this, AppModule.MsgLocalProductData, new MessageHandler<object, List<string>>(Keyboard_InputString));
    }

    /// <summary>
    /// 键盘内容
    /// </summary>
    /// <param name="action"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    internal bool KeyboardKeyPress(KeyActions action, System.Windows.Forms.Keys key)
    {
        // 判断是否是数字键
        if (key >= System.Windows.Forms.Keys.D0 && key <= System.Windows.Forms.Keys.D9)
        {
            // 获取键盘字母（例如"A", "B", "C"等）
            string keyString = key.ToString();
            // Digit keys are named like "D7", so the last character gives the digit "7".
            var chars = keyString[keyString.Length - 1].ToString();
            //展示
            this.Keyboard_InputString(chars);
        }
        // Returns false for every key, digit or not.
        return false;
    }

    /// <summary>
    /// 键盘输入内容
    /// </summary>
    /// <param name="a"></param>
    private void Keyboard_InputString(string a)
    {
        var keyboardViewmodel = ViewModelLocator.KeyboardViewmodel;
        // Input accumulates across presses, and the search uses the whole accumulated string, not
        // just the new digit.
        keyboardViewmodel.KeboardInputString += a;
        var skuList = MatchingService.SearchByItemNo(keyboardViewmodel.KeboardInputString).ToList();
        // Passing 1 as the first argument lets the later int.TryParse succeed; messenger calls
        // pass the view model, whose text is not a number.
        Keyboard_InputString(1, skuList);
    }

    private void Keyboard_InputString(object sender, List<string> e)
    {
        // Invoke runs synchronously on the UI thread because both collections are bound to the
        // view.
        Application.Current.Dispatcher.Invoke(() =>
        {
            Productlist.Clear();
            CurrentDisplayProductcards.Clear();
            // With no codes, both lists are emptied and the page count becomes 1, while the page
            // index is left as it was.
            if (e.Count == 0)
            {
                TotalProductsPageCount = 1;
                return;
            }
            var index = 0;
            foreach (var it in e)
            {
                if (SkuService.SkuCache.ContainsKey(it))
                {
                    index++;
                    // Only codes found in the cache are counted, so at most 50 cached codes are
                    // processed; uncached codes are skipped without counting.
                    if (index > 50)
                    {
                        break;
                    }
                    var sku = SkuService.GetSkuFromCache(it);
                    if (sku != null)
                    {
                        // 获取显示价格
                        var priceResult = Utils.GetDisplayPrice(sku.Price, sku.PriceUnit, sku.UnitName);
                        double price = 0;
                        // Price text that does not parse becomes 0.
                        price = double.TryParse(priceResult.Item1, out price) ? price : 0;
                        if (!string.IsNullOrEmpty(sku.IconPath) && sku.IconPath.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                        {
                            // Removes one leading slash, which changes the cached SKU object, so
                            // the stripped path persists for later searches.
                            sku.IconPath = sku.IconPath[1..];
                        }
                        // The existence check uses the path as it stands, while the shown path is
                        // combined with WorkPath. A null or missing icon falls back to TestPath.
                        var display = sku.IconPath != null && File.Exists(sku.IconPath)
                            ? System.IO.Path.Combine(AppConstants.WorkPath, sku.IconPath)
                            : AppConstants.TestPath;
                        Productlist.Add(new SelectProductModel()
                        {
                            ProductCode = sku.SkuCode,
                            ProductCover = display,
                            ProductName = sku.SkuName,
                            ProductPrice = price,
                            ProductPriceUnit = $"{priceResult.Item3}"
                        });
                    }
                }
            }
            // For example, 23 cards with a PageSize of 10 give Ceiling(2.3) = 3 pages.
            TotalProductsPageCount = (int)Math.Ceiling((double)Productlist.Count / (double)PageSize);//总页数
            productsPageIndex = 0;//当前页数
            this.LoadCurrentPage();//展示
            if (int.TryParse(sender.ToString(), out int productCodeLength))
            {
                // This checks the number of incoming codes, not how many cards were actually
                // added.
                if (e.Count == 1)
                {
                    // Places the barcode command 80 units right of and 80 units below
                    // BarcodePosition.
                    BarcodeHelper.AddCommandInfor(new Point(BarcodePosition.X + 80, BarcodePosition.Y + 80));
                }
            }
        });
    }


    /// <summary>
    /// 选中
    /// </summary>
    /// <param name="a"></param>
    internal void BroadcastProductSelection(SelectProductModel a)
    {
        // A null selection is replaced by an empty model, so receivers always get an object.
        WeakReferenceMessenger.Default.Send<SelectProductModel, string>(a ?? new SelectProductModel(), AppModule.MsgLeftProductListSelectChange);
    }

    /// <summary>
    /// 上一页 
    /// </summary>
    internal void PreviousPage()
    {
        CurrentDisplayProductcards = PageTurnUtils.GetPreviousPage<SelectProductModel>(Productlist, CurrentDisplayProductcards, PageSize, TotalProductsPageCount, ref productsPageIndex);
        CurProductsPageIndex = productsPageIndex;
    }

    #endregion

    #region 方法
    internal void LoadCurrentPage()
    {
        // Moves to the next page; after a search the index is 0, so this shows the first page.
        CurrentDisplayProductcards = PageTurnUtils.GetNextPage<SelectProductModel>(Productlist, CurrentDisplayProductcards, PageSize, TotalProductsPageCount, ref productsPageIndex, false);
        CurProductsPageIndex = productsPageIndex;
    }
    #endregion

}

public partial class SelectProductModel : ObservableObject
 {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 商品封面
        /// </summary>
        [ObservableProperty] private string productCover;
        
        /// <summary>
        /// 商品价格
        /// </summary>
        public double ProductPrice { get; set; }

        /// <summary>
        /// 商品价格单元
        /// </summary>
        public string ProductPriceUnit { get; set; }
 }
