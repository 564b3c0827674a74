/*
 * Backs the POS price-change panel, where one product's unit price, total, weight, count or stored
 * unit price is edited from an on-screen keypad. Messenger handlers load the product from
 * SkuService.SkuCache into skuModel and fill the display strings. HandleKeyboardInput edits
 * whichever field ChangePriceType selects, and the scale's weight events keep the total current
 * while the unit price is being edited. ChangePrice then computes the final price into the shared
 * price/totalAmount fields and a snapshot in lastModifiedSku, and hands them to MainWindowBase to
 * print, announce and mark the sale.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using NORVANOR.Common.Enums;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using WinApp.Extern;
using WinApp.Models;
using WinApp.Service;
using WinApp.View;
using Tools = WinApp.Common.Tools;

namespace WinApp.ViewModels;

[Export]
public partial class ChangePriceViewModel : ObservableObject
{
    /// <summary>
    /// Chooses which field keypad input edits and which calculation ChangePrice runs. Changing it
    /// runs OnChangePriceTypeChanged.
    /// </summary>
    [ObservableProperty]
    private ChangePriceType changePriceType = ChangePriceType.ChangeUnitPrice;

    /// <summary>
    /// The toolkit strips the leading underscore, so the generated property is
    /// IsSelectedUnitPriceControl.
    /// </summary>
    [ObservableProperty]
    private bool _IsSelectedUnitPriceControl = true;

    [ObservableProperty]
    private string unitPrice;

    [ObservableProperty]
    private string priceUnit;

    [ObservableProperty]
    private PriceUnit curPriceUnit;

    [ObservableProperty]
    private string totalPrice;

    [ObservableProperty]
    private string weight;

    [ObservableProperty]
    private string curWeightUnit;

    [ObservableProperty]
    private string foreverUnitPrice;

    [ObservableProperty]
    private string count;

    /// <summary>
    /// Bound to the keypad's decimal-point key. It is switched off in count mode because counts are
    /// parsed as whole numbers.
    /// </summary>
    [ObservableProperty]
    private bool isNumDotEnabled = true;
    private readonly MainWindowBase mainWindowBase;
    private readonly PosWindowViewModel2 viewModel;
    private SkuModel skuModel;
    /// <summary>
    /// Sale price in cents. It is written by ComputeSkuTotal through ref, or set directly from a
    /// typed total, then read by ChangePrice for the voice, label and marked item.
    /// </summary>
    private int price;
    /// <summary>
    /// Amount from the last ComputeSkuTotal call. ChangePrice passes it to VerifyPrice.
    /// </summary>
    private decimal totalAmount;

    /// <summary>
    /// One flag per input mode. While a flag is set, the next key replaces that field's shown value
    /// instead of appending to it. HandleKeyboardInput clears the flag after the first key.
    /// </summary>
    private bool IsAmountUnitChangeState;
    private bool IsUnitPriceChangeState;
    private bool IsTotalPriceChangeState;
    private bool isWeightChangeState;
    private bool isFUPChangeState;
    private bool isNumCountChangeState;

    public ChangePriceViewModel(MainWindowBase mainWindowBase, PosWindowViewModel2 posWindowViewModel)
    {
        this.mainWindowBase = mainWindowBase;
        viewModel = posWindowViewModel;
        // Scale readings arrive through Weight_Listener, which recomputes the total only while a
        // unit price is being edited.
        WinApp.Extern.Weight.Instance.WeightEvent += Weight_Listener;
        WeakReferenceMessenger.Default.Register<object, ProductionCardModel, string>(this, Constants.MessageType.POSPrductInfo,
            (object a, ProductionCardModel b) =>
            {
                // The out argument always overwrites skuModel. If the code is not cached, the
                // fields below keep their old values.
                SkuService.SkuCache.TryGetValue(b.Code, out skuModel);
                if (skuModel != null)
                {
                    (var decimal_price, var unit, var priceUnitStr) = Tools.Utils.GetDisplayPrice(skuModel.Price, skuModel.PriceUnit, skuModel.UnitName);
                    CurPriceUnit = skuModel.PriceUnit;
                    UnitPrice = decimal_price;
                    ForeverUnitPrice = decimal_price;
                    PriceUnit = priceUnitStr;
                    CurWeightUnit = viewModel.CurWeightUnit;
                    Weight = viewModel.CurWeight;
                    var weight = viewModel.weight_g;
                    if (CurPriceUnit == WinApp.Common.PriceUnit.Weight)
                    {
                        // Weight goods get their total from the current scale weight. The result
                        // is in cents, so 1234 is shown as "12.34".
                        this.mainWindowBase.ComputeSkuTotal(skuModel, ref price, ref totalAmount, ref weight);
                        TotalPrice = $"{(decimal)price / 100:F2}";
                    }
                    else
                    {
                        // Goods priced by count show one unit's price as the total.
                        TotalPrice = (string)decimal_price;
                    }
                }
            });

        // The count entry of a count-priced product (MainWindowBase.SkuCountEdit) loads the product
        // as the price change does.
        WeakReferenceMessenger.Default.Register<object, string, string>(this, "subWindowChanged",
            (a, code) => WeakReferenceMessenger.Default.Send(new ProductionCardModel { Code = code }, Constants.MessageType.POSPrductInfo));

        // Refreshes the shown unit price for a searched code and recomputes the count total. The
        // backspace constant is passed as the count text, so the total changes only if that text
        // parses as a whole number.
        WeakReferenceMessenger.Default.Register<object, string, string>(this, Constants.MessageType.SearchSkuPrice, (a, b) =>
        {
            SkuService.SkuCache.TryGetValue(b, out skuModel);
            if (skuModel != null)
            {
                (var decimal_price, var unit, var priceUnitStr) = Tools.Utils.GetDisplayPrice(skuModel.Price, skuModel.PriceUnit, skuModel.UnitName);
                UnitPrice = decimal_price;
            }
            ComputerCount(AppConstants.BackspaceKey);
        });
    }
    private void Weight_Listener(int weight_g, WeightStatus weightState)
    {
        // Ignores readings until a product is loaded and the edit panel is visible.
        if (skuModel == null || viewModel.IsShowEditProduct == false) return;
        if (ChangePriceType == ChangePriceType.ChangeUnitPrice)
        {
            ChangeUnitPrice(UnitPrice, weight_g);
        }
    }

    /// <summary>
    /// The setter arms or clears every input mode at once. The getter reports only the amount-unit
    /// flag, which always holds the last value set here.
    /// </summary>
    public bool ChangePriceState
    {
        set
        {
            IsUnitPriceChangeState = IsTotalPriceChangeState = isWeightChangeState = isFUPChangeState = isNumCountChangeState =
                IsAmountUnitChangeState = value;
        }
        get => IsAmountUnitChangeState;
    }

    //内存数据，修改前一定要备份对象
    private SkuModel lastModifiedSku;

    /// <summary>
    /// 本次输入键入字符串
    /// </summary>
    string KeboardInputString = string.Empty;
    /// <summary>
    /// Builds the new text from either an empty string or the field's current value, then applies
    /// the key. A backspace on empty text leaves it empty.
    /// </summary>
    internal void HandleKeyboardInput(string key)
    {
        switch (ChangePriceType)
        {
            case ChangePriceType.ChangeUnitPrice:
                KeboardInputString = IsUnitPriceChangeState ? string.Empty : UnitPrice;
                IsUnitPriceChangeState = false;
                break;
            case ChangePriceType.ChangeTotalPrice:
                KeboardInputString = IsTotalPriceChangeState ? string.Empty : TotalPrice;
                IsTotalPriceChangeState = false;
                break;
            case ChangePriceType.ChangeWeight:
                KeboardInputString = isWeightChangeState ? string.Empty : Weight;
                isWeightChangeState = false;
                break;
            case ChangePriceType.ForeverUnitPrice:
                KeboardInputString = isFUPChangeState ? string.Empty : ForeverUnitPrice;
                isFUPChangeState = false;
                break;
            case ChangePriceType.ChangeCount:
                KeboardInputString = isNumCountChangeState ? string.Empty : Count;
                isNumCountChangeState = false;
                break;
            default:
                break;
        }

        if (key != AppConstants.BackspaceKey)
        {
            KeboardInputString = KeboardInputString + key;
        }
        else if (KeboardInputString.Length > 0)
        {
            KeboardInputString = KeboardInputString[0..^1];
        }

        if (!string.IsNullOrEmpty(KeboardInputString))
        {
            // When the text fails the regex, only the last character is dropped, so each earlier
            // keystroke is assumed to have produced valid text. The character stays only if it is
            // a trailing dot that does not start the text. For example, "12." is kept (IndexOf
            // gives 2, Length-1 is 2), while "." becomes empty. Text with no dot always loses its
            // last character, because IndexOf returns -1.
            if (!AppConstants.DecimalRegex.IsMatch(KeboardInputString))
            {
                if (KeboardInputString.StartsWith('.') || KeboardInputString.Length - 1 > KeboardInputString.IndexOf('.'))
                {
                    KeboardInputString = KeboardInputString[0..^1];
                }
            }
        }

        switch (ChangePriceType)
        {
            case ChangePriceType.ChangeUnitPrice:
                UnitPrice = KeboardInputString;
                break;
            case ChangePriceType.ChangeTotalPrice:
                TotalPrice = KeboardInputString;
                break;
            case ChangePriceType.ChangeWeight:
                Weight = KeboardInputString;
                // Weight edits update the total on every key; the other modes wait for
                // ChangePrice.
                ChangeWeight(Weight);
                break;
            case ChangePriceType.ForeverUnitPrice:
                ForeverUnitPrice = KeboardInputString;
                break;
            case ChangePriceType.ChangeCount:
                Count = KeboardInputString;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores a new unit price on the product itself, stamps PriceVersion with the current Unix
    /// seconds, and uploads it. Text that does not parse leaves Price as it was, but the product is
    /// still stamped and uploaded.
    /// </summary>
    private async Task HandleForeverPrice(string keboardInputString)
    {
        if (CurPriceUnit == WinApp.Common.PriceUnit.Weight)
        {
            if (decimal.TryParse(keboardInputString, out decimal amount))
            {
                // Cents are truncated, so "3.456" becomes 345.
                int newPrice = (int)(amount * 100);
                //因为500g的称是1KG扩展来的，所以导致算出来的价格是1kg的数据,需要*2
                if (skuModel.PriceUnit == WinApp.Common.PriceUnit.Weight)
                {
                    if (Settings.Instance.WeightUnit is WeightUnit.CN_500G or WeightUnit.EN_500G)
                    {
                        newPrice *= 2;
                    }
                }
                skuModel.Price = newPrice;
            }

            //这里老价格和新价格可能都是0，所以直接根据新单价计算总价
            ChangeUnitPrice(keboardInputString, viewModel.weight_g);
        }
        else
        {
            if (decimal.TryParse(keboardInputString, out decimal amount))
            {
                skuModel.Price = (int)(amount * 100);
                (var decimal_price, var unit, var PriceStr) = Tools.Utils.GetDisplayPrice(skuModel.Price, skuModel.PriceUnit, skuModel.UnitName);
                UnitPrice = decimal_price;
            }
            //如果价格类型不是重量计价, 那老价格和新价格只有可能是不一样的，所以此时按数量计算总价
            ComputerCount(Constants.MessageType.AddNum);
        }
        skuModel.PriceVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        await Ioc.Default.GetRequiredService<SkuService>().UploadSkuToServer(skuModel);
        if (Settings.Instance.IsPriceTagOpened)
        {
            ForeveryChangeInfo changeInfo = new() { ShopCode = Device.Instance.ShopInfo.Code, Skus = new List<SkuModel>() { skuModel } };
            string requestJson = JsonConvert.SerializeObject(changeInfo);
            //请求服务端：由于促销信息是从erp查询并通过电子价签软件下发到电子标签的，因此改价信息无法使用服务端下发
            _ = Task.Run(() => HttpUtils.HttpPost(Settings.Instance.ErpIpAddress, null, requestJson));
        }
    }

    /// <summary>
    /// 改价： 根据单价和称的重量计算出总价
    /// </summary>
    /// <param name="unitPrice"></param>
    /// <param name="weight_g"></param>
    private void ChangeUnitPrice(string unitPrice, int weight_g)
    {
        // Count-priced goods take their total from ComputerCount instead.
        if (CurPriceUnit == WinApp.Common.PriceUnit.Count)
        {
            return;
        }
        if (string.IsNullOrEmpty(unitPrice))
        {
            unitPrice = "0";
        }
        if (decimal.TryParse(unitPrice, out decimal amount))
        {
            // The price change is applied to a deep copy, so the cached product keeps its stored
            // price. For example, "12.5" becomes 1250 cents, and 2500 when a 500 g weight unit is
            // set.
            lastModifiedSku = Tools.Utils.DeepCopy(skuModel);
            lastModifiedSku.Price = (int)(amount * 100);

            //因为500g的称是1KG扩展来的，所以导致算出来的价格是1kg的数据,需要*2
            if (Settings.Instance.WeightUnit == WeightUnit.CN_500G || Settings.Instance.WeightUnit == WeightUnit.EN_500G)
            {
                lastModifiedSku.Price *= 2;
            }

            mainWindowBase.ComputeSkuTotal(lastModifiedSku, ref price, ref totalAmount, ref weight_g);
            TotalPrice = $"{(decimal)price / 100:F2}";
        }
    }

    /// <summary>
    /// 改价： 根据键入重量信息计算总价
    /// </summary>
    /// <param name="keboardInputString"></param>
    private void ChangeWeight(string keboardInputString)
    {
        if (string.IsNullOrEmpty(keboardInputString))
        {
            keboardInputString = "0";
        }
        // Typed weight is in kilograms and is converted to grams, so "0.5" becomes 500. The copy
        // keeps the product's stored unit price.
        if (decimal.TryParse(keboardInputString, out decimal amount))
        {
            //生成快照
            lastModifiedSku = Tools.Utils.DeepCopy(skuModel);
            var weight_g = (int)(amount * 1000);
            mainWindowBase.ComputeSkuTotal(lastModifiedSku, ref price, ref totalAmount, ref weight_g);
            TotalPrice = $"{(decimal)price / 100:F2}";
        }
    }

    /// <summary>
    /// 改数量： 根据键入数量信息计算总价
    /// </summary>
    /// <param name="newCount"></param>
    private void ComputerCount(string newCount)
    {
        if (string.IsNullOrEmpty(newCount))
        {
            newCount = "0";
        }
        // Text that is not a whole number leaves the total unchanged. Weight is passed as zero and
        // the count is given explicitly.
        if (int.TryParse(newCount, out int counts))
        {
            //生成快照
            int weight_g = 0;
            lastModifiedSku = Tools.Utils.DeepCopy(skuModel);
            // If UnitPrice does not parse, the copy keeps the cached price.
            if (decimal.TryParse(UnitPrice, out decimal amount))
            {
                lastModifiedSku.Price = (int)(amount * 100);
            }
            mainWindowBase.ComputeSkuTotal(lastModifiedSku, ref price, ref totalAmount, ref weight_g, counts);
            TotalPrice = $"{(decimal)price / 100:F2}";
        }
    }

    /// <summary>
    /// 改价： 根据键入的总价信息计算单价
    /// </summary>
    /// <param name="totalPrice"></param>
    private void ChangeTotalPrice(string totalPrice)
    {
        if (string.IsNullOrEmpty(totalPrice))
        {
            totalPrice = "0";
        }
        // The typed total becomes the sale price directly, and a barcode is built from it and the
        // scale weight. totalAmount keeps the value from the last ComputeSkuTotal call.
        if (decimal.TryParse(totalPrice, out decimal amount))
        {
            //生成快照
            lastModifiedSku = Tools.Utils.DeepCopy(skuModel);

            TotalPrice = totalPrice;
            price = (int)(amount * 100);
            MainWindowBase.barcodeSend = Tools.Utils.GetBarcode(skuModel, viewModel.weight_g, price);
        }
    }

    /// <summary>
    /// Runs the calculation for the current mode, then submits the sale. Awaiting matters only in
    /// ForeverUnitPrice mode, where the upload finishes before submission.
    /// </summary>
    internal async Task ChangePrice()
    {
        switch (ChangePriceType)
        {
            case ChangePriceType.ChangeUnitPrice:
                ChangeUnitPrice(UnitPrice, viewModel.weight_g);
                break;

            case ChangePriceType.ChangeTotalPrice:
                ChangeTotalPrice(TotalPrice);
                break;

            case ChangePriceType.ChangeWeight:
                ChangeWeight(Weight);
                break;

            case ChangePriceType.ForeverUnitPrice:
                await HandleForeverPrice(ForeverUnitPrice);
                break;
            case ChangePriceType.ChangeCount:
                ComputerCount(Count);
                break;
            default:
                break;
        }
        // After a unit price is set for count-priced goods, the panel moves to count entry with a
        // count of 1 and returns. The sale is submitted on a later ChangePrice call in count mode.
        if (ChangePriceType == ChangePriceType.ChangeUnitPrice || ChangePriceType == ChangePriceType.ForeverUnitPrice)
        {
            //自动切换为数量输入
            if (CurPriceUnit == WinApp.Common.PriceUnit.Count)
            {
                ChangePriceType = ChangePriceType.ChangeCount;
                Count = "1";
                viewModel.ChangePriceMode = ChangePriceMode.Count;
                ComputerCount(Count);
                return;
            }
        }

        // lastModifiedSku must already have been set by one of the calls above. For weight goods
        // the value is the weight in grams, typed in weight mode and from the scale otherwise.
        // Otherwise Count is parsed, and text that is not a whole number counts as zero.
        int count = lastModifiedSku.PriceUnit == WinApp.Common.PriceUnit.Weight
            ? (ChangePriceType == ChangePriceType.ChangeWeight ? (decimal.TryParse(Weight, out decimal typedWeight) ? (int)(typedWeight * 1000) : 0) : viewModel.weight_g)
            : (int.TryParse(Count, out int typedCount) ? typedCount : 0);
        // 修改变价成功后时自动提交订单
        if (Application.Current.MainWindow is MainWindow window)
        {
            window.CloseMaskLayer();
            // The submission steps run only when VerifyPrice returns false. The mask layer is
            // closed in either case.
            if (!mainWindowBase.VerifyPrice(totalAmount))
            {
                //方便以后不想走Sku输出语音的情况
                Tools.Utils.PlayVoice(price, lastModifiedSku.SkuName);
                // The window closes before the delay, and the barcode, label and marked item
                // follow once Settings.Instance.CountIntervalTime has elapsed.
                window.CloseWindow();

                //设置延时
                await Task.Delay(Settings.Instance.CountIntervalTime);

                mainWindowBase.OutBarcode();

                //打印标签
                mainWindowBase.PrintLable(lastModifiedSku, count, price);
                //通知前端窗口
                mainWindowBase.MarkSelectedSku(lastModifiedSku, count, price);
                mainWindowBase.RefreshCheckedItemSum();
            }
        }
    }

    /// <summary>
    /// Generated hook that runs whenever ChangePriceType changes, keeping the decimal key in step
    /// with the mode.
    /// </summary>
    partial void OnChangePriceTypeChanged(ChangePriceType value)
    {
        IsNumDotEnabled = value != ChangePriceType.ChangeCount;
    }
}
