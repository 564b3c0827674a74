/*
 * Update window that installs the cloud version's upgrade package once it is loaded. A cached
 * installer whose MD5 matches the expected hash is run directly. Otherwise the package is
 * downloaded through the user info view model, and the window then closes.
 */
using System.IO;
using System.Windows;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.Models.Cloud;
using WinApp.ViewModels;

namespace WinApp.View;

/// <summary>
/// 更新窗口
/// </summary>
public partial class UpdateWindow
{
    private readonly UpdateItem _resourcesItem;
    private readonly string _cloudVersion;
    private readonly string _localVersion;
    private readonly UserInfoViewModel _userInfoViewModel = ViewModelLocator.UserInfoViewModel;
    public UpdateWindow()
    {
        InitializeComponent();
    }

    public UpdateWindow(UpdateItem resourcesItem, string cloudVersion, string localVersion) : this()
    {
        _resourcesItem = resourcesItem;
        _cloudVersion = cloudVersion;
        _localVersion = localVersion;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        //1、是低版本(需要强制更新)
        var localPath = Path.Combine(AppConstants.ApplicationData, "UpgradePath", "新点餐系统V",
            _cloudVersion + "_posHD.exe");

        //存在本地文件 判断md5
        if (File.Exists(localPath))
        {
            var md5 = Utils.ComputeMD5HashFromFile(localPath);

            // The hash must equal FileMd5 exactly as a string, letter case included. A match skips
            // the download, sets progress to 100 and runs the cached file, leaving this window
            // open.
            if (md5 == _resourcesItem.FileMd5)
            {
                _userInfoViewModel.DownloadProgress = 100;
                Utils.UpdateProgram(localPath);
                return;
            }
            localPath.DeleteDirectory();

            await _userInfoViewModel.DownloadFileAsync(_resourcesItem.Url,_cloudVersion, _resourcesItem.FileMd5);
            Close();
            return;
        }

        // When no cached file exists and no cloud version was given, nothing is downloaded and the
        // window stays open.
        if (_cloudVersion != null)
        {
            await _userInfoViewModel.DownloadFileAsync(_resourcesItem.Url, _cloudVersion, _resourcesItem.FileMd5);
            Close();
        }
    }
}
