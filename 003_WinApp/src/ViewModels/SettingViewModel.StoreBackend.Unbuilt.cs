using SqlSugar;
using Aliyun.OSS;
using Qiniu.Util;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using AduSkin.Controls.Metro;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Windows;
using WinApp.Common;
using WinApp.Extern;
using WinApp.Models;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using WinApp.Common.Enums;
using WinApp.LableEdit;
using System.IO.Compression;
using ZXing.QrCode;
using ZXing.PDF417.Internal;
using ZXing.Common;
using System.Windows.Threading;
using Serilog;
using Swan;
using WinApp.ViewModels;
using ZXing.QrCode.Internal;
using System.Threading;
using Solvinix.JalsaDexPb;

namespace WinApp.ViewModels
{
    // Moved out of SettingViewModel.SyncCameraPrinter.cs: these members call a store backend (Api.UseApi,
    // LocalSettings, StoreError, DataPos, ...) and window members (Top, Left, Dispatcher) that are
    // not part of this program, so this file stays out of the build (see README).
    public partial class SettingViewModel : ObservableObject
  {
    //检查传感器
    internal void DetectWeightDevice()
    {
      // Scans every serial port not already in use and, on each, every rate in baudRates. The
      // first port and rate whose reply starts with a known model header becomes the scale. Exit
      // runs first, before any probing starts.
      try
      {
        Weight.Instance.Scale.Exit();
        string[] arrPort = SerialPort.GetPortNames();
        for (int i = 0; i < arrPort.Length; i++)
        {
          string item = arrPort[i];
          //判断端口号是否被使用
          if (!SerialPortHelper.IsPortInUse(item))
          {
            foreach (int baudRate in baudRates)
            {
                // Closes the port from the previous attempt before reopening at the next rate. It
                // is null on the first pass.
                scalePort?.Close();
              try
              {
                  scalePort = new SerialPort(item, baudRate);

                  // 配置串口参数
                  scalePort.DtrEnable = true;

                  // 打开串口
                  scalePort.Open();
                Serilog.Log.Debug(item + "发送->查询条码：" + baudRate.ToString());
              }
              catch (Exception ee)
              {
                Serilog.Log.Information(ee.Message);
                // A port that fails to open at this rate is skipped, and the loop moves on to the
                // next rate.
                continue;
              }

              // Nothing is written to the port. The scan waits 300 ms and then reads whatever the
              // device has sent by itself in that time.
              Thread.Sleep(300);
                scalePort.DiscardOutBuffer();
              var length = scalePort.BytesToRead;
              var data = new byte[length];
                scalePort.Read(data, 0, length);

              // At least two bytes are needed, because the model is identified from the first two
              // only.
              if (data.Length > 1)
              {
                  Serilog.Log.Debug(item + "接收->读到条码：" + baudRate.ToString() + "：" + BitConverter.ToString(data));
                  //传感器返回的字符串
                  string Hex = BitConverter.ToString(data[..2]);
                  WeightEnums? weightEnum = SwitchHex(Hex);
                if (weightEnum != null)
                {
                    // The port is closed before ConnectWeight runs, so the scale connection can
                    // open it again.
                    scalePort.Close();
                  // Invoke blocks the scanning thread until the UI thread has stored the port,
                  // rate and model in both settings stores.
                  Application.Current.Dispatcher.Invoke(() =>
                                {
                                  Common.AppVariables.IsCheckWeightDevice = true;
                                  Common.LocalSettings.WeightName = item;
                                  Common.LocalSettings.BaudRate = baudRate;
                                  Common.LocalSettings.WeightEnum = weightEnum.Value;
                                  Class.Settings.Instance.LocalWeightName = item;
                                  Class.Settings.Instance.CurWeightBaud = baudRate;
                                  Class.Settings.Instance.CurWeightEnum = weightEnum.Value;
                                  Weight.Instance.ConnectWeight(true);
                                  Serilog.Log.Debug(Common.AppVariables.IsCheckWeightDevice.ToString());
                                });
                  // Stops at the first recognized device. The remaining ports and rates are not
                  // probed.
                  return;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any other error ends the whole scan. It is only logged, and the stored device settings
        // stay as they were.
        Serilog.Log.Information(ex.Message);
      }
    }
    /// <summary>
    /// Maps a reply header to a scale model, or null when it is unknown. The fifth character picks
    /// the branch and the full string must then match. Hex must be at least five characters long,
    /// or indexing throws.
    /// </summary>
    public WeightEnums? SwitchHex(string Hex)
    {
      switch (Hex[4])
      {
        // Two headers in different branches both map to HiStone618.
        case '0':
          if (Hex == "56AB030")
            return WeightEnums.Aurora;
          else if (Hex == "56AB050")
            return WeightEnums.Bplus;
          else if (Hex == "56AB070")
            return WeightEnums.DaHuaAcs;
          else if (Hex == "56AB090")
            return WeightEnums.HiStone618;
          break;

        case '1':
          if (Hex == "56AB031")
            return WeightEnums.HiStone618;
          break;
        case '2':
          if (Hex == "56AB032")
            return WeightEnums.AclasOS2Dll;
          break;
        case '4':
          if (Hex == "56AB034")
            return WeightEnums.LinLuo;
          break;
        case '5':
          if (Hex == "56AB035")
            return WeightEnums.HiStone528;
          break;
        case '7':
          if (Hex == "56AB037")
            return WeightEnums.ZhongKe;
          break;

        case 'B':
          if (Hex == "56ABC32")
            return WeightEnums.QiHua;
          break;
        case 'D':
          if (Hex == "56ABC34")
            return WeightEnums.HengDing;
          break;

      }
      return null;
    }

        //检查流程
        internal async Task StartOperationAsync()
        {

            try
            {
            // Clears the completed flag before the backend is asked, so an earlier result does not
            // stay marked as completed.
            this.Dispatcher.Invoke(new Action(() =>
            {
                isCheckCompleted = false;
                isBusy = true;
            }));

            // The environment check runs on the backend service at the configured IP on port 4000.
            string Managerurl = $"http://{Common.LocalSettings.IP}:4000/buss/check_env?ipLocal={Common.LocalSettings.IP}";

            var result = await Api.UseApi.GetData<ResultAPI<StoreError>>(Managerurl);
            // A null result means the service gave no usable answer. The error box is built, busy
            // is cleared, and the check stops.
            if (result is null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"检测失败，请检查后端服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
                return;
            }
            string Datastr = result.data.ToStr();
            this.Dispatcher.Invoke(new Action(() =>
              {
                  CheckstoreInfo = Datastr.Result_Json<StoreError>();
                isBusy = false;
              }));

            List<StoreCheck> listcheck = new List<StoreCheck>();


            // Builds one StoreCheck per returned entry. An entry sets at most the flag whose name
            // and expected result it matches; all of its other flags stay false.
            foreach (StoreInfo info in CheckstoreInfo?.env_check?.list_to_Check_arr?.list)
            {
                this.Dispatcher.Invoke(() =>
                {
                    StoreCheck storeCheck = new StoreCheck();
                    if (info.ToStr() == StringTable.StringLookup.Decode(1030273112 - 176195656) && info.result == StringTable.StringLookup.Decode(unchecked(-(1627652826)) >> 6))
                        storeCheck.stroe_is_ok = true;
                    else
                        storeCheck.stroe_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(-(-117953364) ^ -1647859449) && info.result == StringTable.StringLookup.Decode(-80046640 ^ -1095787041))
                        storeCheck.use_token_is_ok = true;
                    else
                        storeCheck.use_token_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(1499089629 >> 4 ^ 93048776) && info.result == StringTable.StringLookup.Decode(-595231008 ^ -549105334))
                        storeCheck.Net_doCheck_is_ok = true;
                    else
                        storeCheck.Net_doCheck_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(1343318524 << 1 ^ -514805842) && info.result == StringTable.StringLookup.Decode(-1129470560 ^ -1129460678))
                        storeCheck.register_time_is_ok = true;
                    else
                        storeCheck.register_time_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(1442054108 ^ 1231383525) && info.result == StringTable.StringLookup.Decode(1883931608 ^ 1883893240))
                        storeCheck.is_expired_is_ok = true;
                    else
                        storeCheck.is_expired_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(1697099472 >> 6 ^ 801634712) && info.result == StringTable.StringLookup.Decode(unchecked(1644099674 - 491092502) ^ 1152996174))
                        storeCheck.last_check_time_is_ok = true;
                    else
                        storeCheck.last_check_time_is_ok = false;
                    if (info.ToStr() == StringTable.StringLookup.Decode(unchecked(-(1640899338) >> 6) ^ -825345764) && info.result == StringTable.StringLookup.Decode(351648300 ^ 351609944))
                        storeCheck.check_code_is_def = true;
                    else
                        storeCheck.check_code_is_def = false;
                    listcheck.Add(storeCheck);
                });
            }

            // With no entries, no result dialog is built and isCheckCompleted stays false. Busy
            // was already cleared above.
            if (listcheck.Count > 0)
            {
                this.Dispatcher.Invoke(() =>
                  {
                      CheckResult = new ObservableCollection<StoreCheck>();
                      CheckResult = listcheck.ToObservableCollection();
                      AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left), new System.Windows.Point(10, 10),
                      StringTable.StringLookup.Decode(unchecked(-(-95372123) ^ 200616295) << 6) + Datastr + StringTable.StringLookup.Decode(unchecked(unchecked(-(-694622071)) >> 5) << 6 ^ -28474890), MessageBoxButton.OKCancel);
                      isCheckCompleted = true;
                      isBusy = false;
                  });
                return;
            }
            return;
        }
            catch (Exception ex)
            {

                // Any failure, including a reply that cannot be parsed, shows the same message as
                // an unreachable service.
                Serilog.Log.Logger.Information("开门检查出错>>>>>>" + ex.ToString());
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"检测失败，请检查后端服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
            }
        }

        /// <summary>
        /// Generates CheckPerformanceCommand. The three Start methods below follow the same steps
        /// and differ only in the endpoint and the label text.
        /// </summary>
        [RelayCommand]
        private async Task CheckPerformanceAsync()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                isBusy = true;
            }));
            string url = $"http://{Common.LocalSettings.IP}:4000/checkpref";

            var result = await Api.UseApi.GetData<ResultAPI<DiagnosisInfo>>(url);

            if (result is null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"出错，请检查服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
                return;
            }

            // Uploads the diagnosis data. The returned name is shown as the workstation number.
            var mess =await UpLoadDiagnosisInfoASync(result.data);
          

            this.Dispatcher.Invoke(() =>
            {
                // The support code is the six characters after the first 'b' in the hash of token
                // plus name, or as many as follow it. If n is 3, it is characters 4 to 9. With no
                // 'b', n is -1 and the code starts at index 0.
                int n = $"{Common.LocalSettings.Token}{mess.name}".MD5().IndexOf('b');
                string ss = "工作站编号为：" + mess.name + "  " + StringTable.StringLookup.Decode(463247096 ^ 1179724206 ^ -1516761135) + string.Concat($"{Common.LocalSettings.Token}{mess.name}".MD5().Skip(n + 1).Take(6));



                AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left), new System.Windows.Point(10, 10),
                    $"诊断已完成{System.Environment.NewLine}{System.Environment.NewLine}{ss}{System.Environment.NewLine}{System.Environment.NewLine}请联系明远客服上送收集到的诊断问题{System.Environment.NewLine}{System.Environment.NewLine}如果需要远程协助，请把上面的信息提供给客服", MessageBoxButton.OKCancel);
                isBusy = false;
            });
        }

        internal async Task StartSyncAsync()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                isBusy = true;
            }));
            string url = $"http://{Common.LocalSettings.IP}:4000/getcapacity";

            var result = await Api.UseApi.GetData<ResultAPI<DiagnosisInfo>>(url);

            if (result is null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"出错，请检查服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
                return;
            }

            var mess = await UpLoadDiagnosisInfoASync(result.data);

            this.Dispatcher.Invoke(() =>
            {
                int n = $"{Common.LocalSettings.Token}{mess.name}".MD5().IndexOf('b');
                string ss = "工作站编号为：" + mess.name + "  " + StringTable.StringLookup.Decode(1778871950 - -1957719254) + string.Concat($"{Common.LocalSettings.Token}{mess.name}".MD5().Skip(n + 1).Take(6));

                AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left), new System.Windows.Point(10, 10),
                    $"诊断已完成{System.Environment.NewLine}{System.Environment.NewLine}{ss}{System.Environment.NewLine}{System.Environment.NewLine}请联系明远客服上送收集到的诊断问题{System.Environment.NewLine}{System.Environment.NewLine}如果需要远程协助，请把上面的信息提供给客服", MessageBoxButton.OKCancel);
                isBusy = false;
            });
        }

        internal async Task StartRefreshAsync()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                isBusy = true;
            }));
            string url = $"http://{Common.LocalSettings.IP}:4000/checksensor";

            var result = await Api.UseApi.GetData<ResultAPI<DiagnosisInfo>>(url);

            if (result is null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"出错，请检查服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
                return;
            }

            var mess = await UpLoadDiagnosisInfoASync(result.data);

            this.Dispatcher.Invoke(() =>
            {
                int n = $"{Common.LocalSettings.Token}{mess.name}".MD5().IndexOf('b');
                string ss = "工作站编号为：" + mess.name + "  " + StringTable.StringLookup.Decode(-(-1366987029) >> 4 ^ 125819012) + string.Concat($"{Common.LocalSettings.Token}{mess.name}".MD5().Skip(n + 1).Take(6));

                AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left), new System.Windows.Point(10, 10),
                    $"诊断已完成{System.Environment.NewLine}{System.Environment.NewLine}{ss}{System.Environment.NewLine}{System.Environment.NewLine}请联系明远客服上送收集到的诊断问题{System.Environment.NewLine}{System.Environment.NewLine}如果需要远程协助，请把上面的信息提供给客服", MessageBoxButton.OKCancel);
                isBusy = false;
            });
        }

        internal async Task StartPollingAsync()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                isBusy = true;
            }));
            string url = $"http://{Common.LocalSettings.IP}:4000/checkprefroute";

            var result = await Api.UseApi.GetData<ResultAPI<DiagnosisInfo>>(url);

            if (result is null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left + 150), new System.Windows.Point(400, 200),
                            $"出错，请检查服务正常启动", MessageBoxButton.OKCancel);
                    isBusy = false;
                });
                return;
            }

            var mess = await UpLoadDiagnosisInfoASync(result.data);

            this.Dispatcher.Invoke(() =>
            {
                int n = $"{Common.LocalSettings.Token}{mess.name}".MD5().IndexOf('b');
                string ss = "工作站编号为：" + mess.name + "  " + StringTable.StringLookup.Decode(-(-(-573713425)) ^ 456233877 ^ -1187958042) + string.Concat($"{Common.LocalSettings.Token}{mess.name}".MD5().Skip(n + 1).Take(6));

                AduConfirmAndCancelBox msb = new AduConfirmAndCancelBox(new System.Windows.Point(this.Top, this.Left), new System.Windows.Point(10, 10),
                    $"诊断已完成{System.Environment.NewLine}{System.Environment.NewLine}{ss}{System.Environment.NewLine}{System.Environment.NewLine}请联系明远客服上送收集到的诊断问题{System.Environment.NewLine}{System.Environment.NewLine}如果需要远程协助，请把上面的信息提供给客服", MessageBoxButton.OKCancel);
                isBusy = false;
            });
        }

        /// <summary>
        /// Keypad keys build the tare text one character at a time. One key removes the last
        /// character, and on an empty text it does nothing.
        /// </summary>
        internal void AppendKeypadInput(string input)
        {
            //删除
            if (input == StringTable.StringLookup.Decode(-1081175238 >> 1 ^ -540581765))
            {
                if (KeboardInputString.Length > 0)
                    KeboardInputString = KeboardInputString[..^1];
            }
            else
            {
                KeboardInputString += input;
            }

            int num;
            // The preview follows the text: "12" then "5" gives 125. Empty text, non-digit text or
            // a value beyond int range gives 0, while the text itself keeps what was typed.
            if (int.TryParse(KeboardInputString, out num))
            {
                PresetPeelTempWeightText = num;
            }
            else
            {
                PresetPeelTempWeightText = 0;
            }
        }

        /// <summary>
        /// The typed value only takes effect here. Until then it is a preview.
        /// </summary>
        internal void ApplyPresetPeelTempWeight() => PresetPeelTempWeight = PresetPeelTempWeightText;

        /// <summary>
        /// Choices 0 to 5 for the print-at-stable count.
        /// </summary>
        public int[] PrintAtStableNumList => new int[] { 0, 1, 2, 3, 4, 5 };

        /// <summary>
        /// async void, so an exception cannot reach the caller. It is caught and logged here
        /// instead. A failed subscription shows the MQTT error message.
        /// </summary>
        internal async void RunVoidAsync()
        {
            try
            {
                var bo = await MQTTHelper.Instance.Sub(new string[] { AppVariables.MqttBaseTopics.TopicFioc });
                if (!bo)
                {
                    System.Windows.MessageBox.Show(AppVariables.MqttErrMessage);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Logger.Error(e.Message);
            }
        }

        internal async Task RunBackgroundTaskAsync()
        {
            await AiGrpc.Instance.GetLableEquipment(true);
        }

        #region 配称同步
        /// <summary>
        /// 初始化铺货单位
        /// </summary>
        private async Task SyncGroupSettingsAsync(string groupID)
        {

            var response = await AiGrpc.Instance.Gets(Solvinix.JalsaDexPb.GetBussinessParams.AtrrDataPosData489);
            // Code 1 counts as success. Nothing is changed otherwise, and the mode query below is
            // skipped.
            if (response.Code == 1 && response.Bussiness != null)
            {
                DataPos datapos = JsonHelper.StringToJson<DataPos>(response.Bussiness.JsonContent);
                if (datapos != null)
                {
                    // The stored unit_type starts one lower than UnitType, so 0 becomes UnitType
                    // value 1.
                    Settings.Instance.UnitType = (UnitType)(datapos.unit_type + 1);
                    // Integer division picks the type from the hundreds, so 250 gives type 2.
                    // FixAddValue still keeps the full 250.
                    Settings.Instance.FixAddType = (FixAddType)(datapos.fix_add_count / 100);
                    Settings.Instance.FixAddValue = datapos.fix_add_count;
                    // zero_weight is in thousandths: 1500 becomes 1.5.
                    Settings.Instance.OffsetInWeight = datapos.zero_weight / 1000.0M;
                    // add_scale 0, 1 or 2 sets 0, 500 or 700. Any other value leaves the previous
                    // setting.
                    switch (datapos.add_scale)
                    {
                        case 0:
                            Settings.Instance.FixAddValue2 = 0;
                            break;
                        case 1:
                            Settings.Instance.FixAddValue2 = 500;
                            break;
                        case 2:
                            Settings.Instance.FixAddValue2 = 700;
                            break;
                        default:
                            break;
                    }
                }
                var responses = await AiGrpc.Instance.GetFastMcuConfigs(Solvinix.JalsaDexPb.GetActiveModeParams.ActiveModeTypeBalance);
                Class.Settings.Instance.LocalActiveModeType = (Common.Enums.ActiveModeType)Convert.ToInt32(responses.ActiveModeValue);
            }
        }
        #endregion

        /// <summary>
        /// 开启摄像头
        /// </summary>
        public async Task<bool> OpenCamera()
        {

            try
            {
                // Without a selected camera and frame rate, no device is touched and false is
                // returned.
                LoadFps();
                if (SelectedFps is null || SelectedCameraValue is null)
                {
                    return false;
                }
                CameraInfo = new List<string>();

                // Probes device indices 0 to 10 off the UI thread and rebuilds the camera list and
                // the capability pages.
                await Task.Run(() =>
                {
                    CameraList.Clear();
                    FilterInfoPage = [];
                    for (int i = 0; i <= 10; i++)
                    {
                        if (CamPlay.Instance.QueryVideoDevice(i, ref CameraInfo))
                        {
                            CameraList.Add(new ComboBoxData { Text = CameraInfo[0], Value = CameraInfo[0] });
                            FilterInfoPage.Add(new VideoCapabilityPage(CameraInfo[0]));
                            if (CameraInfo[0] == SelectedCameraValue)
                            {
                                CamPlay.Instance.OpenCamera(i, 0, 0, SelectedFps.Value, 1280, 720);
                            }
                            // Every index that is found is closed after probing, so nothing stays
                            // held before the camera is opened by name below.
                            CamPlay.Instance.CloseCamera(i);
                        }
                    }
                });


                // Opens the selected camera by name at 1280×720 with the chosen frame rate.
                bool b1 = CamPlay.Instance.OpenCamera(SelectedCameraValue, SelectedFps.Value, 1280, 720);
                if (b1)
                {
                    // On success the print image starts with the shared cancellation token, and
                    // the refresh handler is attached to the timer.
                    isSettingsDirty = true;
                    PrintImage.SetValue(cancellationTokenSource.Token);
                    autoSyncTimer.Elapsed += new ElapsedEventHandler(OnRefreshTimerElapsed);
                }
                else
                {
                    // On failure the camera name becomes the error message and is logged.
                    ErrorMessage = SelectedCameraValue;
                    Serilog.Log.Logger.Information(SelectedCameraValue);
                }
                return b1;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }

        }

  }
}
