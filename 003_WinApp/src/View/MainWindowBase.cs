/*
 * Prices a single sale and then uses that result for label printing, recognition marking,
 * paperless transfer and barcode output. ComputeSkuTotal turns a SKU's price and a weight or count
 * into integer cents, and as a side effect stores the sale's barcode in the static barcodeSend.
 * PrintLable, MarkSelectedSku, SendToErpWireless and OutBarcode all read barcodeSend, so
 * ComputeSkuTotal must run first for the same sale. MarkSelectedSku also saves the sale in
 * lastSale, and RefreshCheckedItemSum later adds that sale to today's report. Label printing loads
 * a JSON template, fills a WPF Canvas with text and barcode layers, renders it to a bitmap and
 * sends it to the printer with a cut command.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Google.Protobuf.Collections;
using Serilog;
using Solvinix.JalsaDexPb;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using WinApp.LableEdit;
using WinApp.Models;
using WinApp.Service;
using WinApp.ViewModels;
using ZXing;

namespace WinApp.View;

[Export]
public class MainWindowBase
{
    /// <summary>
    /// Static, so every instance shares it. It is passed to MatchingService.Mark as the
    /// identification id and is written to the log when a mark fails.
    /// </summary>
    public static long IdentifyID = 0;
    /// <summary>
    /// Static barcode of the most recently priced sale, written only by VerifyAmount. It starts
    /// empty, so any reader called before ComputeSkuTotal gets an empty string.
    /// </summary>
    public static string barcodeSend = string.Empty;
    private readonly PosWindowViewModel2 _posWindowViewModel2;
    private readonly MatchingService _matchingService;
    private LableModel lableModel;
    /// <summary>
    /// The sale that MarkSelectedSku marked last, which RefreshCheckedItemSum counts.
    /// </summary>
    private (string skuCode, int totalCent) lastSale;
    private Canvas lableCanvas;

    public MainWindowBase(PosWindowViewModel2 PosWindowViewModel2, MatchingService matchingService)
    {
        _posWindowViewModel2 = PosWindowViewModel2;
        _matchingService = matchingService;
    }

    /// <summary>
    /// For weight pricing the total is weight × Price / 1000. For example, weight 250 at Price 1200
    /// gives 300. For count pricing it is count × Price, and weight is left unchanged. An unknown
    /// PriceUnit only logs, which leaves the ref outputs and barcodeSend holding their previous
    /// values.
    /// </summary>
    public void ComputeSkuTotal(SkuModel skuModel, ref int totalCent, ref decimal totalCentDecimal, ref int weight, int count = 1)
    {
        switch (skuModel.PriceUnit)
        {
            case PriceUnit.Weight:
                totalCentDecimal = weight * skuModel.Price / 1000.0M;
                totalCent = VerifyAmount(skuModel, weight, totalCentDecimal);
                // The barcode is already built from the raw weight at this point. Only the weight
                // returned to the caller is converted for 500 g units.
                if (Settings.Instance.WeightUnit == WeightUnit.CN_500G || Settings.Instance.WeightUnit == WeightUnit.EN_500G)
                {
                    // Multiplying before dividing keeps precision under integer division. For
                    // example, 251 becomes 125500 / 1000 = 125, so odd values drop half a unit.
                    weight = weight * 500;
                    weight = weight / 1000;
                }
                break;
            case PriceUnit.Count:
                totalCentDecimal = count * skuModel.Price;
                totalCent = VerifyAmount(skuModel, count, totalCentDecimal);
                break;
            default:
                Log.Error("商品计价方式无效");
                break;
        }
    }

    /// <summary>
    /// Rounds the decimal total to int cents through Utils.GetAmount. It then rebuilds barcodeSend
    /// from the SKU, the quantity and those cents. For count pricing, the weight parameter receives
    /// the count.
    /// </summary>
    private int VerifyAmount(SkuModel skuModel, int weight, decimal totalCentDecimal)
    {
        int totalCent = Utils.GetAmount(totalCentDecimal);
        barcodeSend = Utils.GetBarcode(skuModel, weight, totalCent);

        return totalCent;
    }

    /// <summary>
    /// 合计为0禁止出单
    /// </summary>
    public bool VerifyPrice(decimal totalCentDecimal)
    {
        // A return value of true means the sale is rejected. That happens when zero-price printing
        // is off and the total is zero or negative, and the user is shown a warning.
        if (!Settings.Instance.IsZeroPrint && totalCentDecimal <= 0)
        {
            AppVariables.App.Tip(WindowLanguage.ZeroPriceTip, MsgType.Warm);
            Log.Error("不可出售零元商品");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the count-edit sub-window with the count reset to "1", but only for a product card
    /// whose Code matches and only when the barcode type is not EAN8. The return value tells
    /// whether the window was opened.
    /// </summary>
    public bool SkuCountEdit(string skuCode)
    {
        var card = _posWindowViewModel2.CurProductCards.FirstOrDefault(x => x.Code == skuCode);
        if (Settings.Instance.Barcode.Eancode != Eancode.EAN8 && card != null)
        {
            WeakReferenceMessenger.Default.Send(skuCode, "subWindowChanged");
            ViewModelLocator.ChangePriceViewModel.ChangePriceType = ChangePriceType.ChangeCount;
            ViewModelLocator.ChangePriceViewModel.ChangePriceState = true;
            ViewModelLocator.ChangePriceViewModel.Count = "1";
            _posWindowViewModel2.SelectedProductCard = card;
            _posWindowViewModel2.IsShowEditProduct = true;
            _posWindowViewModel2.SubWindowType = SubWindowType.CountProduct;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 打印标签
    /// </summary>
    public void PrintLable(SkuModel skuModel, int weight, int totalCent)
    {
        // Item1 is used as the display price, Item2 as the weight unit and Item3 as the price
        // unit.
        var displayPriceTuple = Utils.GetDisplayPriceTuple(skuModel.Price, skuModel.PriceUnit, skuModel.UnitName);
        // The info is built even when label printing is off. Weight-priced items show
        // Utils.GetWeight with three decimals, and other items show the raw count. Amount divides
        // cents by 100, so 1234 becomes "12.34".
        var skuLableInfo = new SkuLableInfo
        {
            SkuCode = skuModel.SkuCode,
            SkuName = skuModel.SkuName,
            PriceUnit = skuModel.PriceUnit,
            Barcode = barcodeSend,
            Price = displayPriceTuple.Item1,
            UnitPrice = displayPriceTuple.Item3,
            Weight = skuModel.PriceUnit == PriceUnit.Weight
                ? Utils.GetWeight(weight).ToString("F3") : weight.ToString(),
            UnitWeight = displayPriceTuple.Item2,
            Amount = $"{(decimal)totalCent / 100:F2}",
            UnitAmount = AppConstants.UnitAmount
        };
        if (Settings.Instance.IsLablePrint)
        {
            AddLable(skuLableInfo);
        }
    }

    /// <summary>
    /// 标记销售商品信息
    /// </summary>
    public void MarkSelectedSku(SkuModel skuModel, int weight, int totalCent)
    {
        var skuInfo = new SkuInfo
        {
            Code = skuModel.SkuCode,
            Name = skuModel.SkuName
        };
        // Sales carries the weight or count exactly as passed in, and Amount carries the integer
        // cents.
        var skuSaleInfo = new SkuSaleInfo()
        {
            Amount = totalCent,
            BarCode = barcodeSend,
            Price = skuModel.Price,
            PriceChangeMode = 0,
            PriceType = 1,
            PriceUnit = (int)skuModel.PriceUnit,
            SalePrice = skuModel.Price,
            Sales = weight
        };
        // Stored before the asynchronous mark starts, so RefreshCheckedItemSum can count this sale
        // no matter how the mark ends.
        lastSale = (skuModel.SkuCode, totalCent);
        // The task goes to Await with an empty success callback. On failure only the exception
        // message is logged.
        OnItemSelectedAsync(skuModel, skuInfo, skuSaleInfo).Await(() => { }, ex => Log.Error(ex.Message));
    }

    /// <summary>
    /// 刷新选中合计：刚标记的销售计入今日统计
    /// </summary>
    public void RefreshCheckedItemSum() => UpdateReport(lastSale.skuCode, lastSale.totalCent).Await(() => { }, ex => Log.Error(ex.Message));

    private async Task OnItemSelectedAsync(SkuModel skuModel, SkuInfo skuInfo, SkuSaleInfo skuSaleInfo)
    {
        // Times only the Mark call, and the elapsed milliseconds are written to both log lines.
        var timer = Stopwatch.StartNew();
        var status = await _matchingService.Mark(IdentifyID, _posWindowViewModel2.learningMode, skuInfo, skuSaleInfo);
        var (code, errMsg) = status;
        timer.Stop();
        if (code == StatusCode.Success)
        {
            Log.Information($"成功  {skuModel.SkuCode}  {skuModel.SkuName}  模式 {_posWindowViewModel2.learningMode}   重量 {timer.ElapsedMilliseconds}ms");
        }
        else
        {
            Log.Error($"{IdentifyID} 失败  {code}   {errMsg}   重量 {timer.ElapsedMilliseconds}ms");
        }
        // Resets the mode after every completed Mark, whether it succeeded or failed, so the next
        // mark uses Skip unless the mode is set again. If Mark throws, this line is not reached.
        _posWindowViewModel2.learningMode = LearningMode.Skip;
    }

    private void AddLable(SkuLableInfo skuLableInfo)
    {
        try
        {
            // A new canvas is created for each label and stored in the field, because CreateText
            // and CreateMedia add their layers to lableCanvas.
            lableCanvas = new Canvas
            {
                Background = Brushes.White
            };
            // Without a template file nothing is printed, and the user gets a warning.
            if (!File.Exists(AppConstants.LableJsonPath))
            {
                AppVariables.App.Tip(WindowLanguage.NotFindLable, MsgType.Warm);
                return;
            }
            string lableJson = File.ReadAllText(AppConstants.LableJsonPath);
            lableModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LableModel>(lableJson);
            // If deserialization yields null, no layers are added, but PrintLable still runs with
            // the empty white canvas.
            if (lableModel != null)
            {
                lableCanvas.Width = lableModel.Content.Width;
                lableCanvas.Height = lableModel.Content.Height;
                foreach (LayersItem item in lableModel.Content.Layers)
                {
                    // A text definition takes precedence over media for a layer. Layers that have
                    // neither are skipped.
                    if (item.Text != null)
                    {
                        AddLableItem(item, item.Text.Field, skuLableInfo);
                    }
                    else if (item.Media != null)
                    {
                        AddLableItem(item, item.Media.Field, skuLableInfo);
                    }
                }
            }
            PrintLable();
        }
        catch (Exception ex)
        {
            Log.Error($"失败-销售打印交易标签失败：{ex}");
        }
    }

    /// <summary>
    /// Maps each template field to its content. Fixed-caption fields prefer the template's own text
    /// and fall back to a default. Field types not listed here add nothing.
    /// </summary>
    private void AddLableItem(LayersItem item, FieldType fieldType, SkuLableInfo skuLableInfo)
    {
        switch (fieldType)
        {
            case FieldType.Name:
                CreateText(item, fieldType, skuLableInfo.SkuName);
                break;
            case FieldType.TextPrice:
                CreateText(item, fieldType, item.Text?.Value ?? "价格");
                break;
            case FieldType.Price:
                CreateText(item, fieldType, skuLableInfo.Price);
                break;
            case FieldType.UnitPrice:
                CreateText(item, fieldType, skuLableInfo.UnitPrice);
                break;
            case FieldType.TextWeight:
                var textValue = skuLableInfo.PriceUnit == PriceUnit.Weight ? WindowLanguage.LableWeight : WindowLanguage.LableQuantity;
                CreateText(item, fieldType, item.Text?.Value ?? textValue);
                break;
            case FieldType.Weight:
                CreateText(item, fieldType, skuLableInfo.Weight);
                break;
            case FieldType.UnitWeight:
                CreateText(item, fieldType, skuLableInfo.UnitWeight);
                break;
            case FieldType.TextTotalPrice:
                CreateText(item, fieldType, item.Text?.Value ?? WindowLanguage.LableAmount);
                break;
            case FieldType.TotalPrice:
                CreateText(item, fieldType, skuLableInfo.Amount);
                break;
            case FieldType.UnitTotalPrice:
                CreateText(item, fieldType, item.Text?.Value ?? WindowLanguage.LableAmountUnit);
                break;
            case FieldType.Barcode:
                CreateMedia(item, fieldType, skuLableInfo.Barcode);
                break;
            case FieldType.BarcodeCode:
                CreateText(item, fieldType, skuLableInfo.Barcode);
                break;
            case FieldType.Date:
                try
                {
                    // Keeps the template caption up to its first full-width or ASCII colon and
                    // appends the current time. For example, "Packed: x" becomes "Packed："
                    // followed by the time. If Text is null, the dereference throws and the catch
                    // prints the default caption.
                    var text = string.IsNullOrEmpty(item.Text.Value)
                        ? $"{WindowLanguage.Date}：{DateTime.Now:yyyy/MM/dd hh:mm}"
                        : $"{item.Text.Value.Split(new char[] { '：', ':' })[0]}：{DateTime.Now:yyyy/MM/dd hh:mm}";
                    CreateText(item, fieldType, text);
                }
                catch (Exception)
                {
                    CreateText(item, fieldType, $"{WindowLanguage.Date}：{DateTime.Now:yyyy/MM/dd hh:mm}");
                }
                break;
            case FieldType.ValidDate:
                try
                {
                    // Produces the same output as the Date case, with the same fallback.
                    var text = string.IsNullOrEmpty(item.Text.Value)
                        ? $"{WindowLanguage.Date}：{DateTime.Now:yyyy/MM/dd hh:mm}"
                        : $"{item.Text.Value.Split(new char[] { '：', ':' })[0]}：{DateTime.Now:yyyy/MM/dd hh:mm}";
                    CreateText(item, fieldType, text);
                }
                catch (Exception)
                {
                    CreateText(item, fieldType, $"{WindowLanguage.Date}：{DateTime.Now:yyyy/MM/dd hh:mm}");
                }
                break;
            case FieldType.Custom:
                CreateText(item, fieldType, item.Text?.Value ?? "一般贸易预包装食品");
                break;
            case FieldType.ScaleNo:
                CreateText(item, fieldType, _posWindowViewModel2.DeviceName);
                break;
        }
    }

    public void CreateText(LayersItem item, FieldType type, string text)
    {
        // Position, rotation and style come from the template layer, and the content comes from
        // the sale.
        TransformLayout transformLayout = new()
        {
            FieldType = type,
            Angle = item.Rotate,
            Bold = Convert.ToBoolean(item.Text.Bold),
            Italic = Convert.ToBoolean(item.Text.Italic),
            ContentSet = text,
            FontSizeSet = item.Text != null ?
            item.Text.Size.ToString() : WindowLanguage.Size
        };
        Canvas.SetLeft(transformLayout, item.X);
        Canvas.SetTop(transformLayout, item.Y);
        lableCanvas?.Children.Add(transformLayout);
    }

    public void CreateMedia(LayersItem item, FieldType type, string barcode)
    {
        // CODE_128 is used unless an EAN type is configured. Each case also overwrites the shared
        // static AppConstants.imageWidth. For any other Eancode, the width left over from the
        // previous call is reused. The barcode image is 80 high.
        BarcodeFormat barcodeFormat = BarcodeFormat.CODE_128;
        switch (Settings.Instance.Barcode.Eancode)
        {
            case Eancode.EAN8:
                AppConstants.imageWidth = 150;
                barcodeFormat = BarcodeFormat.EAN_8;
                break;
            case Eancode.EAN13:
                AppConstants.imageWidth = 200;
                barcodeFormat = BarcodeFormat.EAN_13;
                break;
            case Eancode.EAN128:
                AppConstants.imageWidth = 280;
                barcodeFormat = BarcodeFormat.CODE_128;
                break;
        }
        Image img = new()
        {
            Source = Utils.CreateBarcodeImage(barcode, barcodeFormat, AppConstants.imageWidth, 80),
            Width = AppConstants.imageWidth
        };

        TransformLayoutImage transformLayout = new()
        {
            FieldType = type,
            Angle = item.Rotate,
            Content = img,
            ImageSize = item.Media.ImageSize,
        };

        Canvas.SetLeft(transformLayout, item.X);
        Canvas.SetTop(transformLayout, item.Y);
        lableCanvas?.Children.Add(transformLayout);
    }

    private void PrintLable()
    {
        // This guards calls made before AddLable has created a canvas.
        if (lableCanvas == null)
        {
            return;
        }
        // Renders the canvas to a bitmap, sends it as an image, and then sends a cut command.
        // NingZhi printers get a fixed byte sequence sent to NzPrinterName, and all other printers
        // get AppVariables.cut.
        System.Drawing.Bitmap bitmap = Utils.RenderElementToBitmap(lableCanvas);
        //打印图片
        AppVariables.printer.SendBytesToPrinterImg(AppVariables.printerName, bitmap);
        if (Settings.Instance.CurPrinter == PrinterType.NingZhi)
        {
            RawPrintBase.SendBytesToPrinter(AppVariables.printer.NzPrinterName, new byte[] { 0x1D, 0x0C, 0x001F, 0x0011, 0x080 });
        }
        else
        {
            RawPrintBase.SendBytesToPrinter(AppVariables.printerName, AppVariables.cut);
        }
    }

    /// <summary>
    /// 无纸化传输
    /// </summary>
    internal void SendToErpWireless()
    {
        // Does nothing when the feature is disabled. An empty address shows a tip instead of
        // posting. Otherwise the current barcodeSend is appended to the MatchObjSales path and
        // posted with a null body.
        if (!Settings.Instance.IsEnableErpWirelessTrans)
        {
            return;
        }
        if (string.IsNullOrEmpty(Settings.Instance.ErpWirelessTransAddress))
        {
            AppVariables.App.Tip(WindowLanguage.NoAddressTip, MsgType.Warm);
            return;
        }
        HttpUtils.HttpPost(Settings.Instance.ErpWirelessTransAddress + "/api/SalesHistory/MatchObjSales/" + barcodeSend, null, string.Empty);
    }

    /// <summary>
    /// 秤端条码输出
    /// </summary>
    public void OutBarcode()
    {
        // Logs the current barcodeSend and emits it in the configured output mode.
        Log.Information("输出条码：" + barcodeSend);
        BarcodeHelper.SendBarcode(Settings.Instance.BarcodeOutputMode, barcodeSend, true);
    }

    /// <summary>
    /// 上报到今日统计
    /// </summary>
    private static async Task UpdateReport(string skuCode, int totalCent)
    {
        // Loads today's report or starts a new one, then adds one sale and its cents. Count rises
        // only if the SKU is in the last recognition list, and NO1Count rises only if the SKU is
        // first in that list. For example, with the list [A, B], selling B raises Count but not
        // NO1Count, and a null list raises neither.
        var date = DateTime.Now.Date;
        var report = await Ioc.Default.GetRequiredService<ReportService>().GetCurrentReport(date) ?? new ReportModel
        {
            Date = date
        };
        report.TotalCount++;
        report.Amount += totalCent;
        if ((AppVariables.LastRecognizedSku?.ToList().FindIndex(x => x.Code == skuCode) ?? -1) != -1)
        {
            if (AppVariables.LastRecognizedSku?[0].Code == skuCode)
            {
                report.NO1Count++;
            }
            report.Count++;
        }
        await Ioc.Default.GetRequiredService<ReportService>().SaveReport(report);
    }
}
