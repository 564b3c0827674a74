/*
 * Prepares each example item in the shared SettingBaseExampleViewModel for display, then shows the
 * window. For every item it fills price, weight and total-price strings and a barcode, and the
 * price unit decides how weight is read. The zero value of PriceUnit treats weight as grams shown
 * in kilograms, and any other unit uses the weight as a count of that unit. Prices and totals are
 * divided by 100 when shown in yuan.
 */
using System.Windows;
using WinApp.Common.Tools;
using WinApp.Service;
using WinApp.ViewModels;

namespace WinApp.View
{
    /// <summary>
    /// ShowExampleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShowExampleWindow : Window
    {
        public bool IsShow { get; set; }

        public ShowExampleWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the given window's size and pins this window to the screen's top-left corner.
        /// </summary>
        public ShowExampleWindow(Window window)
        {
            InitializeComponent();
            Height = window.Height;
            Width = window.Width;
            Left = 0;
            Top = 0;
        }

        public void ShowWindow()
        {
            foreach (var item in ViewModelLocator.SettingBaseExampleViewModel.Model)
            {
                // 计算总价
                if ((int)item.PriceUnit == 0)
                {
                    // Example: Price 1250 and Weight 500 give "12.5元/公斤" and "0.5公斤", and
                    // GetAmount receives 625.
                    item.PriceStr = $"{(double)item.Price / 100}元/公斤";
                    item.WeightStr = $"{item.Weight / 1000d}公斤";
                    item.TotalPrice = Utils.GetAmount(item.Price * item.Weight / 1000d);
                }
                else
                {
                    item.PriceStr = $"{(double)item.Price / 100}元/{Utils.GetDescription(item.PriceUnit)}";
                    item.WeightStr = $"{item.Weight}{Utils.GetDescription(item.PriceUnit)}";

                    // Weight is used as is here, with no gram conversion.
                    item.TotalPrice = Utils.GetAmount(item.Price * item.Weight);
                }

                item.TotalPriceStr = $"{(double)item.TotalPrice / 100}元";

                // Weight, price and total are cast to int before the barcode is built.
                item.Barcode = MatchingService.GetBarCode(item.PriceUnit, (int)item.Weight, (int)item.Price, (int)item.TotalPrice, item.SkuCode, item.SkuItemNo);
            }

            // Shown only after every item's strings and barcode are set.
            Show();
        }
    }
}
