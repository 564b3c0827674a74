/*
 * Takes product (PLU) messages pushed by a native scale server and merges them into the local SKU
 * store, while background loops watch the weighing scale's serial port and the machine's IP
 * addresses. DataCallback copies each native buffer, parses it as a ScaleTransferMsg and puts it
 * on a queue. A consumer task started by the constructor awaits BatchGetPluSku for one message at
 * a time. Each batch updates cached SKUs or builds new ones, optionally splits off leading-zero
 * codes for upload as deleted, syncs the batch to the database, and restarts an 8-second timer
 * that marks the transfer COMPLETED. The static fields are shared by the callback thread, the
 * consumer and the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.DependencyInjection;
using Google.Protobuf;
using Message;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ScaleTransfer;
using Serilog;
using Serilog.Context;
using Serilog.Core;
using Serilog.Events;
using Solvinix.JalsaDexPb;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Tools;
using WinApp.Extern;
using System.Windows.Controls;
using WinApp.ViewModels;
using Brush = System.Windows.Media.Brush;
using WinApp.Class;
using WinApp.Models;
using WinApp.Service;
using WinApp.View.Scale;

namespace WinApp.ScaleTransfer
{
    [Export]
    public class ScaleTransferService
    {
        /// <summary>
        /// Resolved once when the type initializes; its State, UpdateNum and AddNum are written
        /// from the native callback, consumer and timer threads.
        /// </summary>
        private static readonly ScaleMonitorViewModel vm = ViewModelLocator.ScaleMonitorViewModel;
        /// <summary>
        /// Keyed by SkuCode, so TryAdd keeps only the first SKU seen for a code within a batch;
        /// later ones with the same code are dropped. It is cleared after every sync.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SkuModel> batchSku = new();
        /// <summary>
        /// Unlike batchSku it is not cleared in this class, so each upload sends every deleted copy
        /// collected since start.
        /// </summary>
        private static readonly ConcurrentDictionary<string, SkuModel> batchDelete = new();  //批量去掉前面0量的商品用于上传后台删除掉
        /// <summary>
        /// Unbounded: the native callback adds and the constructor's first task consumes, so
        /// parsing never waits on batch processing.
        /// </summary>
        private static readonly BlockingCollection<ScaleTransferMsg> infoQueue = new BlockingCollection<ScaleTransferMsg>();
        
        // The native server keeps only the function pointers, so the delegates stay referenced here.
        private static ScaleDriver.DataCallback dataCallback;
        private static ScaleDriver.LogCallback logCallback;
        private static Timer? timer = null;  //接收电子秤数据延时触发核价完成
        private static bool FirstReceive = true;  //是否第一次接收电子秤数据
        /// <summary>
        /// These sets hold distinct codes, so UpdateNum and AddNum count each code once; they are
        /// not reset here, so counts grow across transfers.
        /// </summary>
        private static readonly HashSet<string> UpdateSkuCodeSet = new HashSet<string>();
        private static readonly HashSet<string> AddSkuCodeSet = new HashSet<string>();
        
        //接收秤数据回调函数
        public static void DataCallback(IntPtr data, int size)
        {
            // When scale transfer is disabled the message is dropped before it is parsed or
            // queued.
            if (!Settings.Instance.IsEnableScaleTransfer)
                return;
            
            // Only the first message after a completion switches the monitor to IN_PROGRESS and
            // shows it; the timer in BatchGetPluSku sets the flag back.
            if (FirstReceive)
            {
                FirstReceive = false;
                vm.State = ScaleTransferState.IN_PROGRESS;
                RefreshScaleMonitorUI();
            }
           
            // Marshal.Copy reads exactly size bytes from the unmanaged pointer into a managed
            // array, so the parsed message no longer depends on that pointer.
            byte[] dataArr = new byte[size];
            Marshal.Copy(data, dataArr, 0, size);
            var msg = ScaleTransferMsg.Parser.ParseFrom(dataArr);
            Log.Debug($"i是:{msg}");
            Log.Information($"ScaleTransferMsg===>{size}");
            infoQueue.Add(msg);
        }

        //接收核价数据入口
        static async Task BatchGetPluSku(ScaleTransferMsg msg)
        {
            //清除演示数据
            ServiceLocator.GetRequiredService<SkuService>().ClearDemoData();

            //删除商品
            List<SkuModel> skus = new();
            // When msg or its Plu is null nothing below runs, including the timer restart, so such
            // a message does not extend the transfer.
            var deleteSkus = new List<SkuModel>();
            if (msg?.Plu != null)
            {
                // Used only to restore icon fields on SKUs that are new to SkuCache.
                var hasSkuData = await ServiceLocator.GetRequiredService<SkuService>().GetDeleteCache(); //获取已经本地的SKU，比对，找到要删除的sku
                
                foreach (PluInfo plu in msg.Plu.PluList)
                {
                    SkuModel skuInstance;
                    // PLUs without a name or price are skipped, because the code below reads
                    // NameList[0] and PriceList[0].
                    if (plu.NameList.Count == 0 || plu.PriceList.Count == 0)
                    {
                        Log.Warning($"商品名称集合:{plu.NameList.Count}价格集合:{plu.PriceList.Count}");
                        continue;  
                    }
                    // Any scans the whole code but Trim only removes leading and trailing
                    // whitespace, so " 12 3" becomes "12 3".
                    if (plu.Code.Any(char.IsWhiteSpace))
                        plu.Code = plu.Code.Trim();
                    SkuService.SkuCache.TryGetValue(plu.Code, out var sku);
                    if (sku != null)
                    {
                        skuInstance = sku;
                        // Only existing SKUs are tested here: a price of 1201 gives 1201 % 100 ==
                        // 1, so the PLU is skipped and the cached SKU left as it was. New SKUs go
                        // through without this test.
                        if (plu.PriceList[0].Price % 100 == 1) //判断是否为批次商品
                        {
                            Log.Information($"出现批次商品feiyong{plu}");
                            continue;
                        }
                        else
                        {
                            UpdateSkuCodeSet.Add(plu.Code);
                            vm.UpdateNum = UpdateSkuCodeSet.Count;
                            // A changed name marks the icon Unconfigured before the new name is
                            // written.
                            if (skuInstance.SkuName != plu.NameList[0])
                                skuInstance.IconStatus = IconStatus.Unconfigured;
                            skuInstance.SkuItemNo = plu.ArticleNo;
                            skuInstance.SkuName = plu.NameList[0];
                            skuInstance.Pinyin = string.IsNullOrEmpty(plu.Pinyin) ? Utils.GetPinyinString(plu.NameList[0]) : plu.Pinyin;
                            skuInstance.Price = GetTransferWeightPrice(Settings.Instance.TransferWeightUnit, plu.PriceList[0].PriceUnit, plu.PriceList[0].Price);
                            skuInstance.PriceUnit = plu.PriceList[0].PriceUnit == PluPriceUnit.Upt100G ? PriceUnit.PriceUnit100G : PriceUnit.NormalUnit;
                            skuInstance.UnitName = plu.PriceList[0].PriceUnitName;
                            // Both versions get the current Unix time in seconds.
                            skuInstance.PriceVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                            skuInstance.MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        }
                    }
                    //新增商品的情况
                    else
                    {
                        AddSkuCodeSet.Add(plu.Code);
                        vm.AddNum = AddSkuCodeSet.Count;
                        skuInstance = new SkuModel
                        {
                            SkuCode = plu.Code,
                            SkuItemNo = plu.ArticleNo,
                            SkuName = plu.NameList[0],
                            Pinyin = string.IsNullOrEmpty(plu.Pinyin) ? Utils.GetPinyinString(plu.NameList[0]) : plu.Pinyin,
                            Price = GetTransferWeightPrice(Settings.Instance.TransferWeightUnit, plu.PriceList[0].PriceUnit, plu.PriceList[0].Price),
                            PriceUnit = plu.PriceList[0].PriceUnit == PluPriceUnit.Upt100G ? PriceUnit.PriceUnit100G : PriceUnit.NormalUnit,
                            Status = SkuStatus.Normal,
                            IsDeleted = DeleteState.UNDELETED,
                            UnitName = plu.PriceList[0].PriceUnitName,
                            PriceVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                            MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                        };
                        // A code present in the delete cache keeps its earlier icon fields instead
                        // of starting without an icon.
                        var findSku = hasSkuData.FirstOrDefault(r => r.SkuCode == skuInstance.SkuCode);
                        if(findSku != null)
                        {
                            skuInstance.IconName = findSku.IconName;
                            skuInstance.IconPath = findSku.IconPath;
                            skuInstance.IconUrl = findSku.IconUrl;
                            skuInstance.IconStatus = findSku.IconStatus;
                            skuInstance.IconVersion = findSku.IconVersion;
                        }
                    }

                    //特殊业务,过滤code中带0商品形成新的一份商品加入到List里，带0商品1.本身只上传后台，本地删除; 2.将自身的前导0格式化为不带有前导0的商品
                    if (Settings.Instance.IsZeroRemovedCode && skuInstance.SkuCode.StartsWith('0'))
                    {
                        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                        var newInstance = new SkuModel
                        {
                            SpuCode = skuInstance.SpuCode,
                            SkuCode = skuInstance.SkuCode,
                            SkuName = skuInstance.SkuName,
                            SkuItemNo = skuInstance.SkuItemNo,
                            Pinyin = skuInstance.Pinyin,
                            Price = skuInstance.Price,
                            PriceUnit = skuInstance.PriceUnit,
                            UnitName = skuInstance.UnitName,
                            IsDeleted = DeleteState.ISDELETED,
                            Status = skuInstance.Status,
                            SourceType = skuInstance.SourceType,
                            MainVersion = now,
                            IconVersion = now,
                            PriceVersion = now,
                            IconStatus = skuInstance.IconStatus,
                            IconName = skuInstance.IconName,
                            IconPath = skuInstance.IconPath,
                            IconUrl = skuInstance.IconUrl,
                            IconStrategy = skuInstance.IconStrategy,
                            CreateTime = skuInstance.CreateTime,
                            UpdateTime = skuInstance.UpdateTime,
                            DemoFlag = skuInstance.DemoFlag
                        };
                        deleteSkus.Add(newInstance);
                        skuInstance.SkuCode = skuInstance.SkuCode.TrimStart('0');
                    }
                    
                    skus.Add(skuInstance);
                }

                //上传新增和修改的商品，并且获取到iconUrl和name进行赋值
                await AiGrpcHelper.GetIconNameAndSetAsync(skus);
                
                foreach (var v in skus)
                {
                    // Because codes are trimmed above, "0123" and a separate PLU "123" share a key
                    // and only the first is kept.
                    batchSku.TryAdd(v.SkuCode, v);
                }
                if(Settings.Instance.IsZeroRemovedCode && deleteSkus.Count > 0)
                {
                    foreach (var v in deleteSkus)
                    {
                        batchDelete.TryAdd(v.SkuCode, v);
                    }
                    // Uploads all accumulated deleted copies, not just this batch's.
                    await Ioc.Default.GetRequiredService<SkuService>().UploadSkusToServer(batchDelete.Values);
                }

                foreach (var item in batchSku)
                    SkuService.SkuSyncToDB(item.Value, AppDataSourceType.ScaleTransfer);
                // Cleared after the sync so the next batch starts empty.
                batchSku.Clear();

                // Each batch cancels the pending completion and schedules a new one, so COMPLETED
                // fires 8 seconds after the last batch: batches at t=0 s and t=5 s complete at
                // t=13 s.
                StopTimer();
                timer = new Timer(_ =>
                {
                    // Runs on a thread-pool thread once; resetting FirstReceive makes the next
                    // message start a new IN_PROGRESS transfer.
                    FirstReceive = true;
                    vm.State = ScaleTransferState.COMPLETED;
                    RefreshScaleMonitorUI();
                },null,TimeSpan.FromSeconds(8), Timeout.InfiniteTimeSpan);
            }
        }

        //核价完成弹窗
        static void RefreshScaleMonitorUI()
        {
            // Dispatcher.Invoke runs Show on the UI thread and blocks the calling thread until it
            // returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ScaleMonitorView.Instance.Show();
            });
        }

        static void StopTimer()
        {
            // Change with infinite times stops the pending callback without disposing the timer.
            timer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timer = null;
        }

        //秤重方式转化
        static int GetTransferWeightPrice(TransferWeightUnit unit, PluPriceUnit sourceUnit, uint price)
        {
            // Per-100 g prices pass through unchanged; other units follow the configured target.
            // Example: EN_500G with price 1250 returns 2500, EN_G returns 1250000, and an unknown
            // setting returns 0.
            if (sourceUnit == PluPriceUnit.Upt100G)
                return (int)price;
            int destPrice = unit switch
            {
                TransferWeightUnit.Default => GetWeightPrice(sourceUnit, price),
                TransferWeightUnit.EN_KG => (int)price,
                TransferWeightUnit.EN_500G => (int)price * 2, 
                TransferWeightUnit.EN_G => (int)price * 1000,
                _ => 0
            };
            return destPrice;
        }
        
        /// <summary>
        /// Default mode multiplies by a factor picked from the source unit: G100 with 350 gives
        /// 35000, G500 with 10 gives 200. G3000 multiplies by a double near 5/3 and truncates, so
        /// 1000 gives 1666. Unlisted units return the price as is.
        /// </summary>
        static int GetWeightPrice(PluPriceUnit sourceUnit, uint price)
        {
            return sourceUnit switch
            {
                PluPriceUnit.G1 => (int)price * 1000,
                PluPriceUnit.G100 => (int)price * 100,
                PluPriceUnit.G500 => (int)price * 20,
                PluPriceUnit.G1000 => (int)price * 10,
                PluPriceUnit.G2000 => (int)price * 2,
                PluPriceUnit.G3000 => (int)(price * 1.6666666666666666666666666666667),
                _ => (int)price
            };
        }

        /// <summary>
        /// Registered as the native log callback; only levels below 3 are written, the rest are
        /// ignored.
        /// </summary>
        void MyLog(byte level, ulong cat_id, string text, string file, string func)
        {
            if (level < 3)
                Log.Information($"文件名出错{level}, {cat_id};文件名:{file};函数名：{func};{text}");
        }
        
        /// <summary>
        /// Starts four long-running background tasks; each construction starts another set, and the
        /// queue consumer starts before the native callback is registered.
        /// </summary>
        public ScaleTransferService()
        {
            Task.Factory.StartNew(async () =>
            {
                // GetConsumingEnumerable blocks until a message arrives, and each message is
                // awaited before the next, which keeps batchSku and the timer free of concurrent
                // batches. An exception from a batch is logged and the loop continues with the
                // next message.
                foreach (var msg in infoQueue.GetConsumingEnumerable())
                {
                    try
                    {
                        await BatchGetPluSku(msg);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"BatchGetPluSku exception:{ex}");
                    }
                }
            }, TaskCreationOptions.LongRunning);

            // The delegates are stored in static fields in the same expression that registers
            // them. "End" is logged only after RunScaleServer returns, and exceptions are logged
            // at Information level.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Log.Information("CrystalLib StartServiceAwait Start");
                    ScaleDriver.RegisterLogCallback(logCallback = MyLog);
                    ScaleDriver.RegisterCallback(dataCallback = DataCallback);
                    ScaleDriver.RunScaleServer();
                    Log.Information("CrystalLib StartServiceAwait End");
                }
                catch (Exception e)
                {
                    Log.Information($"CrystalLib Exception: {e}");
                }
            }, TaskCreationOptions.LongRunning);
            
           
            // Polls every 5 seconds while the weight protocol matches; the condition is checked
            // before each wait, and once it differs the loop exits and is not restarted here.
            Task.Factory.StartNew(async () =>
            {
                while (Settings.Instance.WeightData.Type == Settings.Instance.CurWeightProtocol)
                {
                    await Task.Delay(5000);
                    Log.Debug($"Scale connected");
                    try
                    {
                        if (SerialPortHelper.GetSpecifySerialPort(Settings.Instance.WeightData.SerialPort) != null)
                        {
                            Log.Debug($"start init electri ,{Settings.Instance.WeightData.SerialPort} ，{AppVariables.IsJposRunning}");
                            if (!AppVariables.IsJposRunning)
                            {
                                // The flag is set before the UI-thread init so the next poll does
                                // not start it again; if init throws, the flag stays set.
                                AppVariables.IsJposRunning = true; 
                                await Application.Current.Dispatcher.InvokeAsync(Extern.Weight.Instance.InitElectronicScale);
                                ViewModelLocator.PosWindowViewModel.IsSingleWeightShow = AppVariables.IsSingleWeight;
                            }
                        }
                        else
                        {
                            Log.Debug($"stop init electri ");
                            // When the configured port disappears, the monitor is disconnected and
                            // the flag cleared, so a returning port triggers init again.
                            if(AppVariables.IsJposRunning)
                            {
                                AppVariables.Monitor?.Disconnect();
                                AppVariables.IsJposRunning = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Init electri exception:{ex}");
                    }
                }
            }, TaskCreationOptions.LongRunning);
           
            Task.Factory.StartNew(async () =>
            {
                while (true)
                {
                    await Task.Delay(5000);

                    var ipList = WinUtil.GetIPAddresses();
                    if (ipList != null && ipList.Contains("169.254.118.1"))
                    {
                        // List.Remove drops only the first occurrence of this address.
                        ipList.Remove("169.254.118.1");
                    }

                    if (ipList.OrderBy(x => x).SequenceEqual(Models.Device.Instance.IPAddressList.OrderBy(x=>x)))
                        continue;
                    
                    Models.Device.Instance.IPAddressList = ipList;
                    // The label shows the first address, or "No network" when the list is empty,
                    // and is set only once the main window has loaded.
                    if (AppVariables.IsMainWindowLoaded)
                        ViewModelLocator.PosWindowViewModel.IPAddress = ipList.Count > 0 ? ipList[0] : "No network";
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
    
}
