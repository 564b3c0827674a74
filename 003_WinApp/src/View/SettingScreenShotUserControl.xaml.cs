/*
 * Lists the capture targets kept in settings as image tiles and lets the user remove them. On load
 * it adds one tile per file in the screenshot folder and one generated text tile per window handle
 * in CashMonitorHandle, then binds them to the items control. Removing a tile drops it from the
 * view and updates the matching setting. It then has CashService clear its cached data. The flat
 * button closes the hosting ShowScreenShotWindow.
 */
using AduSkin.Controls.Metro;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Models.Setting;
using WinApp.Service.Cash;

namespace WinApp.View;

/// <summary>
/// SettingScreenShotUserControl.xaml 的交互逻辑
/// </summary>
public partial class SettingScreenShotUserControl : UserControl
{
    public SettingScreenShotUserControl()
    {
        InitializeComponent();
        DataContext = this;
    }

    readonly string path = AppConstants.ScreenPath;

    /// <summary>
    /// Backing list for the tiles. Name is the key the delete handler uses to find an entry.
    /// </summary>
    private readonly ObservableCollection<ScreenShotModel> _images = [];
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        //判断文件夹是否存在
        if (Directory.Exists(path))
        {
            var list = Directory.GetFiles(path);
            foreach (var item in list)
            {
                var name = Path.GetFileName(item).Replace(CashModel.ImgNamePrefix, "");
                // Type 0 marks a file tile, and Name keeps the full path so the delete handler can
                // remove the file.
                _images.Add(new ScreenShotModel()
                {
                    Name = item,
                    Type = 0,
                    Image = ImageHelper.GetBitmapImage(item)
                });
            }
        }

        //增加一个窗口句柄展示
        var list1 = Settings.Instance.CashMonitorHandle.Split(',');
        foreach (var item in list1)
        {
            // CashMonitorHandle is comma-separated, and empty or blank pieces are skipped, e.g.
            // "a,b," yields tiles for a and b only.
            if (!string.IsNullOrWhiteSpace(item))
            {
                //创建一个空白的绘制图片
                var bitmap = new System.Drawing.Bitmap(160, 160);
                //在图片上进行绘制
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // The handle text is drawn in black at offset 10,10 on a white 160x160 canvas,
                    // so the tile shows that text instead of a picture.
                    graphics.Clear(System.Drawing.Color.White); // 设置背景色为白色
                    using (var font = new System.Drawing.Font("宋体", 12)) // 设置字体和大小
                    {
                        using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
                        {
                            graphics.DrawString(item, font, brush, new System.Drawing.PointF(10, 10));
                        }
                    }
                }
                // Type 1 marks a handle tile. Its Name is the raw settings entry, which the delete
                // handler later matches exactly.
                _images.Add(new ScreenShotModel()
                {
                    Name = item,
                    Type = 1,
                    Image = ImageHelper.ConvertBitmapToWpfImage(bitmap)
                });
            }

        }
        // Binds the filled collection to the items control declared in the XAML.
        itemsControl.ItemsSource = _images;
    }

    private void AduBezierButton_Click(object sender, RoutedEventArgs e)
    {
        // Each remove button carries its ScreenShotModel in Tag. The first tile with the same Name
        // is removed from the view before any setting is touched.
        var but = (Button)sender;
        var data = but.Tag as ScreenShotModel;
        var da = _images.Where(x => x.Name == data.Name).FirstOrDefault();
        _images.Remove(da);
        var ext = Path.GetExtension(da.Name);
        // For a file tile, the file name with CashModel.ImgNamePrefix removed is the ID of its
        // ScreenshotDomain entry. For example, a file named the prefix plus x.png matches ID
        // x.png.
        if (data.Type == 0)
        {
            //删除文件
            var name = Path.GetFileName(da.Name).Replace(CashModel.ImgNamePrefix, "");
            // If CashMonitorScreen does not deserialize to a list, neither the setting nor the
            // file changes, though the tile is already gone.
            var ss = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ScreenshotDomain>>(Settings.Instance.CashMonitorScreen);
            if (ss != null)
            {
                ss = ss.Where(x => x.ID != name).ToList();
                Settings.Instance.CashMonitorScreen = Newtonsoft.Json.JsonConvert.SerializeObject(ss);
                CashService.Instance.ClearScreenshot();
                File.Delete(da.Name);
            }
        }
        else
        {
            //切割
            var list = Settings.Instance.CashMonitorHandle.Split(',');
            if (list.Length > 0)
            {
                // Drops every entry equal to the tile's Name and writes the rest back
                // comma-joined, then has CashService clear its handles.
                list = list.Where(x => x != da.Name).ToArray();
                Settings.Instance.CashMonitorHandle = string.Join(",", list);
                CashService.Instance.ClearHandle();
            }
        }
    }

    private void AduFlatButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Closes, rather than hides, the hosting ShowScreenShotWindow, for mouse and touch alike.
        this.FindParentWindow<ShowScreenShotWindow>().Close();
    }

    private void AduFlatButton_PreviewTouchDown(object? sender, TouchEventArgs e)
    {
        this.FindParentWindow<ShowScreenShotWindow>().Close();
    }
}
