/*
 * Keeps the learned feature images for a selected product and shows them one page at a time. A
 * selection message starts an async query that reloads the list, while remove, clear and
 * fast-learn call the service synchronously and change the list only on success. After a change,
 * the image count and page total are recomputed and PageTurnUtils builds the visible page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Serilog;
using System.Collections.ObjectModel;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Service;

namespace WinApp.ViewModels
{
    [Export]
    public partial class StudiedProductViewModel : ObservableObject
    {
        private readonly SkuService skuService;
        [ObservableProperty]
        private int studiedScreenShotCount;
        [ObservableProperty]
        private ObservableCollection<CurrentProductModel> currentProductList = [];
        [ObservableProperty]
        private SelectProductModel? selectedProduct;
        [ObservableProperty]
        private ObservableCollection<CurrentProductModel> currentDisplayScreenShot = [];
        /// <summary>
        /// Images per page; every page total is ceiling(count / pageSize), so 25 images at 12 per
        /// page give 3 pages.
        /// </summary>
        internal int pageSize;
        /// <summary>
        /// PageTurnUtils reads and updates this index by ref, which a property can't be passed as,
        /// so CurProductsPageIndex copies it for binding.
        /// </summary>
        private int curClickProductsPageIndex;
        [ObservableProperty]
        private int curProductsPageIndex;
        [ObservableProperty]
        private int totalProductsPageCount;
        public StudiedProductViewModel(SkuService skuService)
        {
            this.skuService = skuService;
            // Handles SelectProductModel messages sent with the SKU filter token, and the
            // messenger holds this view model only weakly. DisplayScreenShot runs without being
            // awaited, and a failure logs just the exception message.
            WeakReferenceMessenger.Default.Register<SelectProductModel, string>(this, AppConstants.SkuCodeFilterToken, (a, b) =>
            {
                WinApp.Common.TaskExtensions.Await(DisplayScreenShot(b), () => { }, ex => Log.Error(ex.Message));
            });
        }

        /// <summary>
        /// 展示学习图片
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private async Task DisplayScreenShot(SelectProductModel message)
        {
            SelectedProduct = message;
            // Cleared before the query, so the old product's images disappear while the request
            // runs and the list stays empty if it fails or returns no data.
            CurrentProductList.Clear();
            var (reply ,code ,msg) = await AiGrpc.Instance.SkuFeatQueryImageAsync(new()
            {
                Code = SelectedProduct.ProductCode,
                Name = SelectedProduct.ProductName
            });
            if (code == Solvinix.JalsaDexPb.StatusCode.Success)
            {
                if (reply?.Data != null)
                {
                    foreach (var item in reply.Data.FeatImgList)
                    {
                        // An image with an empty path falls back to AppConstants.TestPath.
                        CurrentProductList.Add(new CurrentProductModel()
                        {
                            ID = item.Id,
                            ImgPath = string.IsNullOrEmpty(item.Path) ? AppConstants.TestPath : item.Path,
                        });
                    }
                }
            }
            // Recomputed whether or not the query succeeded; an empty result gives 0 images and 0
            // pages.
            StudiedScreenShotCount = CurrentProductList.Count;
            TotalProductsPageCount = (int)Math.Ceiling(StudiedScreenShotCount / (double)pageSize);
            RefreshDisplayPage(true);
        }

        
        internal void RemoveFeatureImage(long id)
        {
            if (SelectedProduct is null ) return;
            var (code,msg) = AiGrpc.Instance.SkuFeatRemove(new()
            {
                Code = SelectedProduct.ProductCode,
                Name = SelectedProduct.ProductName
            }, id);
            if (code == Solvinix.JalsaDexPb.StatusCode.Success)
            {
                // A new collection replaces the old one instead of removing in place, so the
                // generated setter raises a change notification for the whole list.
                CurrentProductList = new ObservableCollection<CurrentProductModel>(CurrentProductList.Where(x=>x.ID != id).ToList());
                StudiedScreenShotCount = CurrentProductList.Count;
                TotalProductsPageCount = (int)Math.Ceiling(StudiedScreenShotCount / (double)pageSize);
                RefreshDisplayPage(true);
            }
            // Logged for every attempt, failed ones included.
            Log.Information($"[学习图片] 移除 {code} {msg}");
        }

        internal void ClearSkuFeatures()
        {
            if (SelectedProduct is null) return;
            // Sends a one-element array holding the selected product.
            var (code, msg) = AiGrpc.Instance.SkuFeatClear([ new()
            {
                Code = SelectedProduct.ProductCode,
                Name = SelectedProduct.ProductName
            }]);
            if (code == Solvinix.JalsaDexPb.StatusCode.Success)
            {
                // Both the full list and the visible page are emptied here directly, not through
                // RefreshDisplayPage.
                CurrentProductList.Clear();
                CurrentDisplayScreenShot.Clear();
                StudiedScreenShotCount = CurrentProductList.Count;
            }
            Log.Information($"[学习图片] 清空 {code} {msg}");
        }

        internal void AddAiLearnedProduct()
        {
            if (SelectedProduct is null) return;
            // A product name containing any keyword shows a tip and returns before the service is
            // called.
            if (SelectedProduct.ProductName.ContainsAnyKeyword())
            {
                AppVariables.App.Tip(AppConstants.CantLearnPackages, MsgType.Success);
                return;
            }
            var (reply,code, msg) = AiGrpc.Instance.AiFastLearning(new()
            {
                Code = SelectedProduct.ProductCode,
                Name = SelectedProduct.ProductName
            });
            // The new image is appended only when the call succeeded and returned data, but the
            // counts below are recomputed either way.
            if (code == Solvinix.JalsaDexPb.StatusCode.Success && reply is not null && reply.Data is not null)
            {
                CurrentProductList.Add(new CurrentProductModel()
                {
                    ID = reply.Data.FeatImg.Id,
                    ImgPath = string.IsNullOrEmpty(reply.Data.FeatImg.Path)? AppConstants.TestPath: reply.Data.FeatImg.Path,
                });
            }
            StudiedScreenShotCount = CurrentProductList.Count;
            TotalProductsPageCount = (int)Math.Ceiling(StudiedScreenShotCount / (double)pageSize);
            // Gives the paging helper the last page number as its index, so 13 images at 12 per
            // page set it to 2.
            curClickProductsPageIndex = TotalProductsPageCount;
            RefreshDisplayPage(true);
        }

        /// <summary>
        /// Null when no product is selected.
        /// </summary>
        internal string? SelectedProductCode => SelectedProduct?.ProductCode;

        internal void ShowCurrentPage()
        {
            // Gets the page before curClickProductsPageIndex, then publishes the index the helper
            // updated.
            CurrentDisplayScreenShot = PageTurnUtils.GetPreviousPage(CurrentProductList, CurrentDisplayScreenShot, pageSize, TotalProductsPageCount, ref curClickProductsPageIndex);
            CurProductsPageIndex = curClickProductsPageIndex;
            Log.Information($"每单画廊翻到上一页");
        }

        internal void RefreshDisplayPage(bool isClick = false)
        {
            // isClick is forwarded to GetNextPage, and every list-changing method above passes
            // true.
            CurrentDisplayScreenShot = PageTurnUtils.GetNextPage(CurrentProductList, CurrentDisplayScreenShot, pageSize, TotalProductsPageCount, ref curClickProductsPageIndex, isClick);
            CurProductsPageIndex = curClickProductsPageIndex;
            Log.Information($"每单画廊翻到首页");
        }
    }
}
