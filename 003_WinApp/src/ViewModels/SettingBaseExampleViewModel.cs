/*
 * Supplies a bindable collection of two sample product rows, built in the constructor, for a
 * settings example view. Each row is an observable model whose properties raise change
 * notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using WinApp.Common;

namespace WinApp.ViewModels
{
    [Export]
    public partial class SettingBaseExampleViewModel : ObservableObject
    {
        [ObservableProperty]
        ObservableCollection<SettingBaseExampleTestModel> model;

        public SettingBaseExampleViewModel()
        {
            // Only SkuName, SkuCode, SkuItemNo, Price, Weight and PriceUnit are filled; the string
            // fields keep null, and TotalPrice keeps 0.
            Model = new ObservableCollection<SettingBaseExampleTestModel>()
            {
                new SettingBaseExampleTestModel(){SkuName="玻璃球",SkuCode="4943043622322",SkuItemNo="K1DRXE4Y3cyu5te6",Price=2290,Weight=2250,PriceUnit=PriceUnit.Weight},
                new SettingBaseExampleTestModel(){SkuName="可乐",SkuCode="6901028076818",SkuItemNo="A000000001",Price=1000,Weight=1,PriceUnit=PriceUnit.Count}
            };
        }

        public partial class SettingBaseExampleTestModel : ObservableObject
        {
            [ObservableProperty]
            string skuName;

            [ObservableProperty]
            string skuCode;

            [ObservableProperty]
            string skuItemNo;

            [ObservableProperty]
            PriceUnit priceUnit;

            [ObservableProperty]
            double price;

            /// <summary>
            /// Nothing in this class derives PriceStr, WeightStr or TotalPriceStr from the numeric
            /// fields; they change only when set directly.
            /// </summary>
            [ObservableProperty]
            string priceStr;

            [ObservableProperty]
            double weight;

            [ObservableProperty]
            string weightStr;

            [ObservableProperty]
            double totalPrice;

            [ObservableProperty]
            string totalPriceStr;

            [ObservableProperty]
            string barcode;
        }
    }
}
