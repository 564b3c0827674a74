/*
 * Holds the request side of the settings view model: a static key list, a polling loop and
 * camera-range loading. StartAutoSyncAsync pings the group in AppVariables.AutoSyncInfo every
 * three seconds. LoadCameraRangeAsync and ChangeCameraAsync read the camera detection range over
 * AiGrpc and push its size and points into view properties.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using Solvinix.JalsaDexPb;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Models;
using WinApp.Common.Tools;
using NORVANOR.SDK;

namespace WinApp.ViewModels
{
    public partial class SettingViewModel : ObservableObject
    {
        /// <summary>
        /// Runs once for the type, before first use, so ResourceKeys is filled before any instance
        /// reads it.
        /// </summary>
        static SettingViewModel()
        {
            ResourceKeys = new List<string>()
            {
                Constants.JuHeUrl,
                Constants.JuHeCode,
                Constants.ErpUrl,
                Constants.ErpToken,
                Constants.CsmUrl,
                Constants.CsmToken
            };
        }

        #region 请求
        /// <summary>
        /// 看门狗
        /// </summary>
        async Task StartAutoSyncAsync()
        {
            // The loop has no exit and checks no cancellation, so it runs for as long as the
            // process does.
            while (true)
            {
                // The delay comes before the check, so the first ping happens about three seconds
                // after start.
                await Task.Delay((3000));

                // Missing sync info or an empty GroupID only skips this round, so a group set
                // later is picked up on the next pass.
                if (AppVariables.AutoSyncInfo == null || string.IsNullOrEmpty(AppVariables.AutoSyncInfo.GroupID))
                    continue;
                await GroupGetPingPost(AppVariables.AutoSyncInfo.GroupID);
            }
        }
        /// <summary>
        /// 相机识别区域检查
        /// </summary>
        /// <returns></returns>
        async Task LoadCameraRangeAsync()
        {
            await Init();
            var response = await AiGrpc.Instance.CameraDetectRangeGet(connectTimeoutMs, readTimeoutMs, cancellationTokenSource);
            var now = response.Item1;
            if (response.Item2 == StatusCode.Success)
            {
                // isConnected becomes true only when the call succeeds and returns data; otherwise
                // it is left unchanged.
                if (now.Data != null)
                {
                    CameraAreaWidth = now.Data.RenderWidth;
                    CameraAreaHeight = now.Data.RenderHeight;
                    
                    UpdateMarkLinePoints(now.Data.DotList.ToList());
                    
                    isConnected = true;
                }
            }
        }

        /// <summary>
        /// 改变相机演示
        /// </summary>
        /// <returns></returns>
        async Task ChangeCameraAsync()
        {
            // The call passes lastValue with an all-zero resolution; the range is read again only
            // if the switch succeeds.
            var response = await AiGrpc.Instance.CameraChangeAsync(lastValue, new CameraResolutionInfo()
            {
                Width = 0,
                Height = 0,
                Fps = 0
            });
            if (response.Item1 == StatusCode.Success)
            {
                var now = await AiGrpc.Instance.CameraDetectRangeGet(connectTimeoutMs, readTimeoutMs, cancellationTokenSource);
                if (now.Item2 == StatusCode.Success)
                {
                    // Unlike LoadCameraRangeAsync, this path neither calls Init nor sets
                    // isConnected.
                    if (now.Item1.Data != null)
                    {
                        CameraAreaWidth = now.Item1.Data.RenderWidth;
                        CameraAreaHeight = now.Item1.Data.RenderHeight;
                
                        UpdateMarkLinePoints(now.Item1.Data.DotList.ToList());
                    }
                }
            }
        }

        void ReloadCameraSettings()
        {
            InvokeOnUiThread();
        }

        /// <summary>
        /// 在界面线程读取相机识别区域
        /// </summary>
        void InvokeOnUiThread()
        {
            // InvokeAsync queues the load without waiting for it; the token can cancel the queued
            // call before it starts.
            Application.Current.Dispatcher.InvokeAsync(new Func<Task>(LoadCameraRangeAsync), DispatcherPriority.Normal, cancellationTokenSource.Token);
        }
        #endregion
    }
}
