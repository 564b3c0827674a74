/*
 * Drives an on-screen keyboard: KeyboardInput applies a key tag to KeboardInputString, and
 * SearchProducts turns that text into a filtered list of SKU codes sent through
 * WeakReferenceMessenger. ShowKeyboardType picks the receiver. For StudyProductListWindow, the
 * text and results go out on the KeyboardInput and KeyboardSelectionChanged tokens. Otherwise, the
 * text is mirrored into PosWindowViewModel.SearchString and results go out on
 * KeyboardSearchProductsMessage. The CancellationTokenSource passed in lets a caller abandon a
 * search between its stages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WinApp.Common;
using WinApp.Service;

namespace WinApp.ViewModels
{
    [Export]
    public partial class KeyboardViewmodel:ObservableObject
    {
        /// <summary>
        /// Plain backing field, so setting ShowKeyboardType raises no change notification.
        /// </summary>
        private ShowKeyboardType showKeyboardType;
        public ShowKeyboardType ShowKeyboardType { get => showKeyboardType; set => showKeyboardType = value; }

        [ObservableProperty]
        string keboardInputString;

        /// <summary>
        /// On the main window the search box shows SearchString, so what the on-screen keyboard
        /// types is kept in step with it.
        /// </summary>
        partial void OnKeboardInputStringChanged(string value)
        {
            if (ShowKeyboardType != ShowKeyboardType.StudyProductListWindow)
                ViewModelLocator.PosWindowViewModel.SearchString = value ?? string.Empty;
        }

        [ObservableProperty]
        bool isShowInfo;

        /// <summary>
        /// 输入键盘
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="cts"></param>
        public void KeyboardInput(string tag, CancellationTokenSource cts)
        {
            try
            {
                switch (tag)
                {
                    case Constants.Clear:
                        KeboardInputString = string.Empty;
                        break;
                    case Constants.Delete:
                        // Delete on a null string ends the method without sending or searching; on
                        // an empty string it falls through and still sends and searches.
                        if (KeboardInputString == null)
                            return;
                        int length = KeboardInputString!.Length;
                        if (length > 0)
                            KeboardInputString = KeboardInputString.Substring(0, length - 1);
                        break;
                    // Enter never edits the text or searches: it returns early, and only the study
                    // window gets an empty-string message on KeyboardInput.
                    case Constants.EnterKey:
                        if (ShowKeyboardType == ShowKeyboardType.StudyProductListWindow)
                            WeakReferenceMessenger.Default.Send(string.Empty, Constants.KeyboardInput);//发送搜索消息
                        return;
                    default:
                        // Any other tag is appended as typed text, e.g. "12" then tag "3" gives
                        // "123"; a null string plus "3" gives "3".
                        KeboardInputString += tag;
                        break;

                }

                if (ShowKeyboardType == ShowKeyboardType.StudyProductListWindow)
                    WeakReferenceMessenger.Default.Send(KeboardInputString, Constants.KeyboardInput);//发送搜索消息
                // Every edit, including Clear, ends with a fresh search on the new text.
                SearchProducts(cts);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error("模拟键盘错误" + ex.Message);
            }
        }

        /// <summary>
        /// 搜索商品
        /// </summary>
        /// <param name="cts"></param>
        public void SearchProducts(CancellationTokenSource cts)
        {
            try
            {
                List<string> products = new();
                // Blank or whitespace text skips MatchingService and sends an empty list, so
                // listeners receive no products.
                if (string.IsNullOrWhiteSpace(KeboardInputString))
                {
                    if (ShowKeyboardType == ShowKeyboardType.StudyProductListWindow)
                        WeakReferenceMessenger.Default.Send(products, Constants.KeyboardSelectionChanged);
                    else
                        WeakReferenceMessenger.Default.Send(products, Constants.KeyboardSearchProductsMessage);
                    return;
                }

                // Cancellation is checked before and after each MatchingService stage; a cancelled
                // run returns without sending any list.
                if (cts.IsCancellationRequested)
                    return;
                var results = MatchingService.Search(KeboardInputString);
                Serilog.Log.Information("搜索结果：");
                if (cts.IsCancellationRequested)
                    return;
                products = MatchingService.FilterActiveSkuCodes(results).ToList();
                Serilog.Log.Information("查询数据完成");
                if (cts.IsCancellationRequested)
                    return;
                if (ShowKeyboardType == ShowKeyboardType.StudyProductListWindow)
                    WeakReferenceMessenger.Default.Send(products, Constants.KeyboardSelectionChanged);
                else
                    WeakReferenceMessenger.Default.Send(products, Constants.KeyboardSearchProductsMessage);
                Serilog.Log.Information("发送消息成功");

            }
            catch (Exception ex)
            {
                Serilog.Log.Error("模拟键盘错误" + ex.Message);
            }
        }
    }
}
