/*
 * Holds the bindable display state of one product card: code, image path, title, price text, unit
 * and status. The generated property setters raise change notifications, and the partial change
 * hooks derive dependent values. Setting Path updates ImageShow, and setting Title updates
 * Toolong, TitleFontsize and ShowTitle. The image is loaded lazily from Path the first time it is
 * read.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Solvinix.JalsaDexPb;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using WinApp.Common;
using static System.Runtime.InteropServices.JavaScript.JSType;
namespace WinApp.ViewModels
{
    public partial class ProductionCardModel : ObservableObject
    {

        [ObservableProperty]
        string code;

        [ObservableProperty]
        string showCode;

        [ObservableProperty]
        string path;

        /// <summary>
        /// Cache behind CurrentBitmapImage; it stays null until a non-empty Path has been read
        /// once.
        /// </summary>
        BitmapImage currentBitmapImage;
     
        public BitmapImage CurrentBitmapImage { 
            get {
                if (currentBitmapImage == null)
                {
                    // An empty Path returns the shared default image without caching it, so a
                    // later read after Path is set still loads the real file.
                    if (string.IsNullOrEmpty(Path))
                    {
                        return ImageHelper.DefaultBitmapImage;
                    }
                    currentBitmapImage = ImageHelper.GetBitmapImage(Path);
                }
                return currentBitmapImage; 
            }
            set {
                if (currentBitmapImage != value)
                {
                    currentBitmapImage = value;
                    OnPropertyChanged(nameof(CurrentBitmapImage)); // 通知 CurrentBitmapImage 属性已更改
                }

            } 
        }

        [ObservableProperty]
        bool imageShow;

        [ObservableProperty]
        string title;

        [ObservableProperty]
        string showTitle;

        [ObservableProperty]
        bool toolong;

        [ObservableProperty]
        int titleFontsize;

        [ObservableProperty]
        string priceDetail;

        [ObservableProperty]
        bool showPrice = true;

        [ObservableProperty]
        PriceUnit priceUnit;

        [ObservableProperty]
        SkuStatus state;

        [ObservableProperty]
        string totalPrice;

        /// <summary>
        /// Price and IsSearched are plain properties and raise no change notification, so bindings
        /// will not see later updates.
        /// </summary>
        public int Price { get => price; set => price = value; }

        public bool IsSearched { get => isSearched; set => isSearched = value; }

        int price;
        bool isSearched;


        /// <summary>
        /// ImageShow is true only if the new path names an existing file.
        /// </summary>
        partial void OnPathChanged(string a)
        {
            ImageShow = System.IO.File.Exists(a);
        }

        /// <summary>
        /// For a 25-character title, the font becomes 14 and ShowTitle is the first 19 characters
        /// plus "...". A 15-character title keeps its full text at font 14, and a 12-character
        /// title uses font 18.
        /// </summary>
        partial void OnTitleChanged(string a)
        {
            if (a.Length > 12)
            {
                Toolong = true;
                TitleFontsize = 14;
                if (a.Length > 22)
                {
                    ShowTitle = a.Substring(0, 19) + "...";
                }
                else
                {
                    ShowTitle = a;
                }
            }
            else
            { 
                Toolong = false;
               TitleFontsize = 18;
                ShowTitle = a;
            }

        }
    }
}
