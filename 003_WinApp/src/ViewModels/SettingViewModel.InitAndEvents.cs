/*
 * Loads the settings page's values from the AI gRPC service into bound properties and runs the
 * page's setting actions. Init reads the performance mode and the camera list, fills CameraList
 * and FpsList, then sets the selected camera and resolution. CameraChange sends the chosen
 * resolution, and only on success reloads the detection area and mark lines. The other handlers
 * clear or upload learn data, post a test request to the ERP wireless address, and bind a sync
 * group, storing its ID and device list in Settings.Instance.
 */
using Serilog; 
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Solvinix.JalsaDexPb;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Models;
using WinApp.Common.Tools;
using Settings = WinApp.Class.Settings;

namespace WinApp.ViewModels;

/// <summary>
/// 设置
/// </summary>
public partial class SettingViewModel : ObservableObject
{
	/// <summary>
	/// 参数初始化
	/// </summary>
	/// <returns></returns>
	public async Task Init()
	{
		try
		{
			var performance = await AiGrpc.Instance.AdvancedConfigGetAsync<int>(AdvancedConfigKey.PerformanceMode);
			// The pattern requires both a success status and non-null data; otherwise the current
			// selection is left as it is. The value is stored as text, so a Uint32Val of 2 becomes
			// "2".
			if (performance is { Item2: StatusCode.Success, Item1.Data: not null })
			{
				//性能模式
				SelectedPerformanceModeValue = $"{performance.Item1.Data.Uint32Val}";
			}
			//摄像头列表
			var cameraEnumAsync = await AiGrpc.Instance.CameraEnumAsync();
			if (cameraEnumAsync is { Item2: StatusCode.Success, Item1.Data: not null })
			{
				var cameraInfos = cameraEnumAsync.Item1.Data.CameraList.ToList();
				List<ComboBoxData>? cameraComboBoxList = cameraInfos.Select(x => new ComboBoxData
				{
					ID = x.Id,
					Name = x.Name
				}).ToList();
				CameraList = new ObservableCollection<ComboBoxData>(cameraComboBoxList);
				// The reply's own Id marks the active camera. If no listed camera has that Id,
				// camera is null and FpsList is set to an empty collection.
				var camera = cameraInfos.FirstOrDefault(x => x.Id == cameraEnumAsync.Item1.Data.Id);
				List<FpsComboBoxData>? camearComboBoxList = camera?.ResolutionInfoList
					.Select(x => new FpsComboBoxData
					{
						Width = x.Width,
						Height = x.Height,
						Fps = x.Fps
					}).ToList();
				FpsList = camearComboBoxList == null ? 
					new ObservableCollection<FpsComboBoxData>() : 
					new ObservableCollection<FpsComboBoxData>(camearComboBoxList);
				SelectedCameraValue = cameraEnumAsync.Item1.Data.Id;
				// Only the Fpsdata string of the active resolution is kept as the selection;
				// CameraChange later matches it against FpsList entries.
				SelectedFpsValue = new FpsComboBoxData
				{
					Width = cameraEnumAsync.Item1.Data.ResolutionInfo.Width,
					Height = cameraEnumAsync.Item1.Data.ResolutionInfo.Height,
					Fps = cameraEnumAsync.Item1.Data.ResolutionInfo.Fps
				}.Fpsdata; 
			}
		}
		catch (Exception e)
		{
			// Properties set before the exception keep their new values.
			Log.Error($"参数初始化错误：{e}");
		}
	}
	//更换摄像头
	private async Task CameraChange()
	{
		// Nothing happens unless both a camera and a resolution are selected.
		if (SelectedFpsValue is not null && SelectedCameraValue is not null)
		{
			// First throws if no entry's Fpsdata equals the selection, and nothing in this method
			// catches it.
			var fps = FpsList.First(x => x.Fpsdata == SelectedFpsValue);
			// The resolution's width, height and fps are taken from the matched FpsList entry and
			// sent with lastValue.
			var cameraChange = await AiGrpc.Instance.CameraChangeAsync(lastValue, new CameraResolutionInfo
			{
				Width = fps.Width,
				Height = fps.Height,
				Fps = fps.Fps
			});
			if (cameraChange.Item1 != StatusCode.Success)
			{
				// On failure the render size and mark lines keep their previous values.
				return;
			}
			var cameraDetectRangeGetAsync = await AiGrpc.Instance.CameraDetectRangeGet(connectTimeoutMs, readTimeoutMs, cancellationTokenSource);
			if (cameraDetectRangeGetAsync is { Item2: StatusCode.Success, Item1.Data: not null })
			{
				CameraAreaWidth = cameraDetectRangeGetAsync.Item1.Data.RenderWidth;
				CameraAreaHeight = cameraDetectRangeGetAsync.Item1.Data.RenderHeight;
				// The new render width and height and the dot list replace the area size and
				// redraw the mark lines.
				UpdateMarkLinePoints(cameraDetectRangeGetAsync.Item1.Data.DotList.ToList());
			}
		}
	}

	/// <summary>
	/// 清除学习数据
	/// </summary>
	private async Task CleanStudyData()
	{
		var cameraInfo = await AiGrpc.Instance.LearnDataClearAsync();
		if (cameraInfo.Item1 == StatusCode.Success)
		{
			AppVariables.App.Tip(LanguageHelper.Lang("Source_26"), MsgType.Success);
		}
		else
		{
			// The failure tip appends a prompt derived from the returned status code.
			AppVariables.App.Tip(LanguageHelper.Lang("Tip_21") + AiGrpc.GetErrorPrompt(cameraInfo.Item1), MsgType.Error);
		}
	}

	/// <summary>
	/// 测试无线传播
	/// </summary>
	/// <returns></returns>
	private async Task ErpWirelessTransEvent()
	{
		// A null or empty address stops before any request is sent.
		if (string.IsNullOrEmpty(Settings.Instance.ErpWirelessTransAddress))
		{
			AppVariables.App.Tip("ERP无线传播接口地址为空", MsgType.Warm);
			return;
		}

		var result = await Common.Tools.HttpUtils
			.HttpPost($"{Settings.Instance.ErpWirelessTransAddress}/ainpc/wireless", null, string.Empty);
		// Only a null result counts as failure; any non-null response is reported as success
		// without its content being checked.
		if (result == null)
		{
			AppVariables.App.Tip(LanguageHelper.Lang("Source_14"), MsgType.Error);
		}
		else
		{
			AppVariables.App.Tip($"测试接口状态成功", MsgType.Success);
		}
	}

	/// <summary>
	/// 检查组更新
	/// </summary>
	/// <param name="groupID"></param>
	/// <returns></returns>
	public async Task CheckGroupUpdateEvent(string groupID)
	{
		try
		{
			var result = await AiGrpc.Instance.AutoSyncGetGroupsInfoAsync();
			if (result is { Item2: StatusCode.Success, Item1.Data: not null })
			{
				// If the call fails or no group has this ID, nothing is changed and
				// IsHaveSyncGroup keeps its value.
				var grop = result.Item1.Data.Groups.FirstOrDefault(x => x.GroupID == groupID);
				if (grop is not null)
				{
					SyncGroupName = grop.GroupName;
					Settings.Instance.SyncGroupID = grop.GroupID!;
					// Editing is enabled only when the group ID equals this device's serial
					// number.
					IsEditGroupEnable = grop.GroupID == AppVariables.AutoSyncInfo.DeviceSN;
					var autoSyncDevices = grop.DeviceInfoList.Select(x => new AutoSyncDevice
					{
						DeviceSN = x.DeviceSN
					});
					AutoSyncDevices = new ObservableCollection<AutoSyncDevice>(autoSyncDevices);
					// autoSyncDevices is a lazy query, so serializing it builds new AutoSyncDevice
					// objects from the same DeviceInfoList.
					Settings.Instance.AutoSyncDeviceInfo = JsonConvert.SerializeObject(autoSyncDevices);
					IsHaveSyncGroup = true;
				}
			}
		}
		catch (Exception e)
		{
			Log.Error(e.ToString());
		}
	}

	/// <summary>
	/// 上传学习数据
	/// </summary>
	/// <returns></returns>
	private async Task UploadStudyData()
	{
		// The message is used only in the failure log.
		var (status, message) = await AiGrpc.Instance.LearnDataUploadAsync();
		if (status == StatusCode.Success)
		{
			AppVariables.App.Tip("上传学习数据成功", MsgType.Success);
			Log.Information("上传学习数据成功");
		}
		else
		{
			AppVariables.App.Tip("上传学习数据失败", MsgType.Success);
			Log.Information("上传学习数据失败：" + message);
		}
	}
}
