// Stand-in for the AI recognition engine: the JalsaDexApi calls the SDK (AiGrpc) makes, answered
// from state kept from its input (imported SKUs, learned samples and their images, config values,
// camera and model choice, auto-sync groups). Its one camera gives blank frames and its
// recognition lists the learned SKUs, most samples first. The licence stays closed: the device
// reports no activation and DeviceActivate always refuses.
using System.Text.Json;
using Google.Protobuf;
using Grpc.Core;
using Solvinix.JalsaDexPb;
using StbImageWriteSharp;
using StatusCode = Solvinix.JalsaDexPb.StatusCode;
using VersionInfo = Solvinix.JalsaDexPb.VersionInfo;

namespace AiEngine;

public class EngineService : JalsaDexApi.JalsaDexApiBase
{
    private record Sample(long Id, string Path, long LearnedAt);

    private record Learned(SkuInfo Sku, List<Sample> Samples);

    private record ExportedSample(long Id, long LearnedAt, byte[] Image);

    private record ExportedSku(string Code, string Name, string SpuCode, List<ExportedSample> Samples);

    private readonly object sync = new();
    private readonly SemaphoreSlim pushGate = new(1);
    private readonly string featFolder;
    private readonly uint port;
    private readonly string deviceSN = Environment.MachineName;
    private readonly Dictionary<string, SkuStatusInfo> skus = new();
    private readonly Dictionary<string, Learned> learned = new();
    private readonly Dictionary<AdvancedConfigKey, AdvancedConfigSetParams> config = new();
    private readonly List<IServerStreamWriter<AiListenResultReply>> listeners = new();
    private readonly CameraInfo camera = new()
    {
        Id = "0",
        Name = "stand-in camera",
        ResolutionInfoList =
        {
            new CameraResolutionInfo { Width = 640, Height = 480, Fps = 30, Format = "MJPG" },
            new CameraResolutionInfo { Width = 1280, Height = 720, Fps = 30, Format = "MJPG" },
        },
    };
    private CameraResolutionInfo resolution;
    private CameraDetectRangeSetParams detectRange;
    private readonly AlgoModelInfo[] models = { new() { Code = 1, Name = "standard" }, new() { Code = 2, Name = "fast" } };
    private uint model = 1;
    private ShopInfo shop = new();
    private readonly Dictionary<string, AutoSyncGroupInfo> groups = new();
    private readonly AutoSyncGetSelfInfoReply.Types.Data self;
    private long lastId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    public EngineService(string workFolder, int port)
    {
        featFolder = Directory.CreateDirectory(Path.Combine(workFolder, "feat")).FullName;
        this.port = (uint)port;
        resolution = camera.ResolutionInfoList[0];
        self = new() { DeviceSN = deviceSN, HostName = Environment.MachineName, SystemType = SystemType.Linux, AlgoModelCode = model };
    }

    private long NextId() => Interlocked.Increment(ref lastId);

    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>A blank (white) JPEG frame at the selected resolution.</summary>
    private byte[] Frame()
    {
        var pixels = new byte[resolution.Width * resolution.Height * 3];
        Array.Fill(pixels, (byte)255);
        using var jpeg = new MemoryStream();
        new ImageWriter().WriteJpg(pixels, (int)resolution.Width, (int)resolution.Height, ColorComponents.RedGreenBlue, jpeg, 90);
        return jpeg.ToArray();
    }

    private Sample AddSample(SkuInfo sku, long id, long learnedAt, byte[] image)
    {
        var path = Path.Combine(featFolder, $"{sku.Code}_{id}.jpg");
        File.WriteAllBytes(path, image);
        if (!learned.TryGetValue(sku.Code, out var entry))
        {
            learned[sku.Code] = entry = new Learned(sku.Clone(), new List<Sample>());
        }
        var sample = new Sample(id, path, learnedAt);
        entry.Samples.Add(sample);
        return sample;
    }

    private void RemoveSamples(string code, Func<Sample, bool> which)
    {
        if (!learned.TryGetValue(code, out var entry)) return;
        foreach (var sample in entry.Samples.Where(which).ToList())
        {
            File.Delete(sample.Path);
            entry.Samples.Remove(sample);
        }
    }

    public override Task<GetVersionReply> GetVersion(GetVersionParams request, ServerCallContext context)
    {
        var version = typeof(EngineService).Assembly.GetName().Version!.ToString();
        var reply = new GetVersionReply { Code = StatusCode.Success, Data = new() };
        reply.Data.VersionList.Add(new VersionInfo { Version = version, InternalVersion = version });
        return Task.FromResult(reply);
    }

    public override Task<AdvancedConfigSetReply> AdvancedConfigSet(AdvancedConfigSetParams request, ServerCallContext context)
    {
        lock (sync) config[request.Key] = request.Clone();
        return Task.FromResult(new AdvancedConfigSetReply { Code = StatusCode.Success });
    }

    public override Task<AdvancedConfigGetReply> AdvancedConfigGet(AdvancedConfigGetParams request, ServerCallContext context)
    {
        var reply = new AdvancedConfigGetReply { Code = StatusCode.Success, Data = new() { Key = request.Key } };
        lock (sync)
        {
            // The stored set request and the reply's data share one wire layout (key and value).
            if (config.TryGetValue(request.Key, out var value)) reply.Data = AdvancedConfigGetReply.Types.Data.Parser.ParseFrom(value.ToByteString());
        }
        return Task.FromResult(reply);
    }

    public override Task<CameraEnumReply> CameraEnum(CameraEnumParams request, ServerCallContext context)
    {
        lock (sync)
        {
            return Task.FromResult(new CameraEnumReply { Code = StatusCode.Success, Data = new() { CameraList = { camera }, Id = camera.Id, ResolutionInfo = resolution } });
        }
    }

    public override Task<CameraChangeReply> CameraChange(CameraChangeParams request, ServerCallContext context)
    {
        var wanted = camera.ResolutionInfoList.FirstOrDefault(r => r.Width == request.ResolutionInfo?.Width && r.Height == request.ResolutionInfo?.Height);
        if (request.Id != camera.Id || wanted == null)
        {
            return Task.FromResult(new CameraChangeReply { Code = StatusCode.ErrCamera, Msg = $"no camera {request.Id} with that resolution" });
        }
        lock (sync) resolution = wanted;
        return Task.FromResult(new CameraChangeReply { Code = StatusCode.Success });
    }

    public override Task<CameraFrameReply> CameraFrame(CameraFrameParams request, ServerCallContext context)
    {
        lock (sync)
        {
            var data = new CameraFrameReply.Types.Data { ImageData = ByteString.CopyFrom(Frame()), ImageWidth = resolution.Width, ImageHeight = resolution.Height };
            return Task.FromResult(new CameraFrameReply { Code = StatusCode.Success, Data = data });
        }
    }

    public override Task<CameraDetectRangeSetReply> CameraDetectRangeSet(CameraDetectRangeSetParams request, ServerCallContext context)
    {
        if (request.RenderWidth == 0 || request.RenderHeight == 0)
        {
            return Task.FromResult(new CameraDetectRangeSetReply { Code = StatusCode.ErrInputParam, Msg = "empty render size" });
        }
        lock (sync) detectRange = request.Clone();
        return Task.FromResult(new CameraDetectRangeSetReply { Code = StatusCode.Success });
    }

    /// <summary>The stored range (the whole frame until one is set), scaled to fit the maximum render size.</summary>
    public override Task<CameraDetectRangeGetReply> CameraDetectRangeGet(CameraDetectRangeGetParams request, ServerCallContext context)
    {
        lock (sync)
        {
            var range = detectRange ?? new CameraDetectRangeSetParams
            {
                RenderWidth = resolution.Width,
                RenderHeight = resolution.Height,
                DotList = { new PlanePositionInfo(), new PlanePositionInfo { X = resolution.Width }, new PlanePositionInfo { X = resolution.Width, Y = resolution.Height }, new PlanePositionInfo { Y = resolution.Height } },
            };
            var scale = Math.Min((double)request.MaxRenderWidth / range.RenderWidth, (double)request.MaxRenderHeight / range.RenderHeight);
            var data = new CameraDetectRangeGetReply.Types.Data { RenderWidth = (uint)(range.RenderWidth * scale), RenderHeight = (uint)(range.RenderHeight * scale) };
            data.DotList.Add(range.DotList.Select(d => new PlanePositionInfo { X = (uint)(d.X * scale), Y = (uint)(d.Y * scale) }));
            return Task.FromResult(new CameraDetectRangeGetReply { Code = StatusCode.Success, Data = data });
        }
    }

    private DeviceInfo DeviceInfo() => new() { DeviceSN = deviceSN, ActivateInfo = new ActivateInfo(), Shop = shop.Clone() };

    public override Task<DeviceGetInfoReply> DeviceGetInfo(DeviceGetInfoParams request, ServerCallContext context)
    {
        lock (sync) return Task.FromResult(new DeviceGetInfoReply { Code = StatusCode.Success, Data = new() { DeviceInfo = DeviceInfo() } });
    }

    public override Task<DeviceActivateReply> DeviceActivate(DeviceActivateParams request, ServerCallContext context)
    {
        lock (sync)
        {
            return Task.FromResult(new DeviceActivateReply { Code = StatusCode.ErrDeviceNotActivate, Msg = "the engine stand-in activates no device", Data = new() { DeviceInfo = DeviceInfo() } });
        }
    }

    public override Task<DeviceShopChangeReply> DeviceShopChange(DeviceShopChangeParams request, ServerCallContext context)
    {
        lock (sync) shop = request.ShopInfo?.Clone() ?? new ShopInfo();
        return Task.FromResult(new DeviceShopChangeReply { Code = StatusCode.Success });
    }

    /// <summary>Streams every recognition to the caller until it cancels.</summary>
    public override async Task AiListenResult(AiListenResultParams request, IServerStreamWriter<AiListenResultReply> responseStream, ServerCallContext context)
    {
        lock (sync) listeners.Add(responseStream);
        try
        {
            await Task.Delay(Timeout.Infinite, context.CancellationToken);
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            lock (sync) listeners.Remove(responseStream);
        }
    }

    /// <summary>
    /// A stable weight above zero, or a forced match, is recognised: the learned SKUs that are
    /// imported and not locked, most samples first, go to every listener.
    /// </summary>
    public override async Task<AiPushWeightReply> AiPushWeight(AiPushWeightParams request, ServerCallContext context)
    {
        if (!request.ForceMatching && (request.Status != WeightStatus.Stable || request.Weight <= 0))
        {
            return new AiPushWeightReply { Code = StatusCode.Success };
        }
        var reply = new AiListenResultReply { Code = StatusCode.Success, Data = new() { Id = NextId(), TransparentData = request.TransparentData } };
        List<IServerStreamWriter<AiListenResultReply>> targets;
        lock (sync)
        {
            reply.Data.SkuList.Add(learned.Values
                .Where(l => l.Samples.Count > 0 && skus.TryGetValue(l.Sku.Code, out var sku) && sku.Status is SkuStatus.None or SkuStatus.Normal)
                .OrderByDescending(l => l.Samples.Count)
                .Select(l => skus[l.Sku.Code].Sku.Clone()));
            targets = listeners.ToList();
        }
        await pushGate.WaitAsync();
        try
        {
            foreach (var target in targets)
            {
                try
                {
                    await target.WriteAsync(reply);
                }
                catch (Exception)
                {
                    // A listener that has gone away misses the result.
                }
            }
        }
        finally
        {
            pushGate.Release();
        }
        return new AiPushWeightReply { Code = StatusCode.Success };
    }

    /// <summary>Learns the current frame as a sample of the SKU; LearningModeSkip learns nothing.</summary>
    public override Task<AiLearningReply> AiLearning(AiLearningParams request, ServerCallContext context)
    {
        if (string.IsNullOrEmpty(request.Sku?.Code))
        {
            return Task.FromResult(new AiLearningReply { Code = StatusCode.ErrInputParam, Msg = "no sku" });
        }
        if (request.LearningMode != LearningMode.Skip)
        {
            lock (sync) AddSample(request.Sku, request.Id != 0 ? request.Id : NextId(), Now(), Frame());
        }
        return Task.FromResult(new AiLearningReply { Code = StatusCode.Success });
    }

    public override Task<AiFastLearningReply> AiFastLearning(AiFastLearningParams request, ServerCallContext context)
    {
        if (string.IsNullOrEmpty(request.Sku?.Code))
        {
            return Task.FromResult(new AiFastLearningReply { Code = StatusCode.ErrInputParam, Msg = "no sku" });
        }
        lock (sync)
        {
            var sample = AddSample(request.Sku, NextId(), Now(), Frame());
            return Task.FromResult(new AiFastLearningReply { Code = StatusCode.Success, Data = new() { FeatImg = new SkuFeatImageInfo { Id = sample.Id, Path = sample.Path } } });
        }
    }

    public override Task<SkuFeatQueryImageReply> SkuFeatQueryImage(SkuFeatQueryImageParams request, ServerCallContext context)
    {
        var reply = new SkuFeatQueryImageReply { Code = StatusCode.Success, Data = new() };
        lock (sync)
        {
            if (request.Sku != null && learned.TryGetValue(request.Sku.Code, out var entry))
            {
                reply.Data.FeatImgList.Add(entry.Samples.Select(s => new SkuFeatImageInfo { Id = s.Id, Path = s.Path }));
            }
        }
        return Task.FromResult(reply);
    }

    public override Task<SkuFeatRemoveReply> SkuFeatRemove(SkuFeatRemoveParams request, ServerCallContext context)
    {
        lock (sync)
        {
            if (request.Sku == null || !learned.TryGetValue(request.Sku.Code, out var entry) || entry.Samples.All(s => s.Id != request.Id))
            {
                return Task.FromResult(new SkuFeatRemoveReply { Code = StatusCode.ErrInputParam, Msg = $"no sample {request.Id}" });
            }
            RemoveSamples(request.Sku.Code, s => s.Id == request.Id);
        }
        return Task.FromResult(new SkuFeatRemoveReply { Code = StatusCode.Success });
    }

    public override Task<SkuFeatClearReply> SkuFeatClear(SkuFeatClearParams request, ServerCallContext context)
    {
        lock (sync)
        {
            foreach (var sku in request.SkuList) RemoveSamples(sku.Code, _ => true);
        }
        return Task.FromResult(new SkuFeatClearReply { Code = StatusCode.Success });
    }

    /// <summary>
    /// Full exports every sample; the incremental modes export those learned since NodeTimestamp.
    /// The data carries the samples' images, so an import restores them.
    /// </summary>
    public override Task<LearnDataExportReply> LearnDataExport(LearnDataExportParams request, ServerCallContext context)
    {
        List<ExportedSku> export;
        lock (sync)
        {
            export = learned.Values
                .Select(l => new ExportedSku(l.Sku.Code, l.Sku.Name, l.Sku.SpuCode, l.Samples
                    .Where(s => request.Mode == LearnDataExportMode.Full || s.LearnedAt >= request.NodeTimestamp)
                    .Select(s => new ExportedSample(s.Id, s.LearnedAt, File.ReadAllBytes(s.Path))).ToList()))
                .Where(e => e.Samples.Count > 0).ToList();
        }
        var count = export.Sum(e => e.Samples.Count);
        if (count == 0)
        {
            return Task.FromResult(new LearnDataExportReply { Code = StatusCode.ErrExportLearnDataEmpty, Msg = "no learned samples" });
        }
        var data = new LearnDataExportReply.Types.Data { SuccessCount = count, NodeTimestamp = Now(), Data_ = ByteString.CopyFrom(JsonSerializer.SerializeToUtf8Bytes(export)) };
        return Task.FromResult(new LearnDataExportReply { Code = StatusCode.Success, Data = data });
    }

    /// <summary>The full modes replace the learned samples; the others add the samples not yet held.</summary>
    public override Task<LearnDataImportReply> LearnDataImport(LearnDataImportParams request, ServerCallContext context)
    {
        List<ExportedSku> import;
        try
        {
            import = JsonSerializer.Deserialize<List<ExportedSku>>(request.Data.Span);
        }
        catch (JsonException ex)
        {
            return Task.FromResult(new LearnDataImportReply { Code = StatusCode.ErrInputParam, Msg = ex.Message });
        }
        long count = 0;
        lock (sync)
        {
            if (request.Mode is LearnDataImportMode.Full or LearnDataImportMode.StrictFull)
            {
                foreach (var code in learned.Keys.ToList()) RemoveSamples(code, _ => true);
            }
            foreach (var sku in import)
            {
                var info = new SkuInfo { Code = sku.Code, Name = sku.Name, SpuCode = sku.SpuCode };
                foreach (var sample in sku.Samples.Where(s => !learned.TryGetValue(sku.Code, out var held) || held.Samples.All(h => h.Id != s.Id)))
                {
                    AddSample(info, sample.Id, sample.LearnedAt, sample.Image);
                    count++;
                }
            }
        }
        return Task.FromResult(new LearnDataImportReply { Code = StatusCode.Success, Data = new() { SuccessCount = count } });
    }

    public override Task<LearnDataUploadReply> LearnDataUpload(LearnDataUploadParams request, ServerCallContext context)
    {
        lock (sync)
        {
            return Task.FromResult(new LearnDataUploadReply { Code = StatusCode.Success, Msg = $"{learned.Values.Sum(l => l.Samples.Count)} samples" });
        }
    }

    public override Task<LearnDataClearReply> LearnDataClear(LearnDataClearParams request, ServerCallContext context)
    {
        lock (sync)
        {
            foreach (var code in learned.Keys.ToList()) RemoveSamples(code, _ => true);
        }
        return Task.FromResult(new LearnDataClearReply { Code = StatusCode.Success });
    }

    public override Task<AlgoModelEnumReply> AlgoModelEnum(AlgoModelEnumParams request, ServerCallContext context)
    {
        lock (sync)
        {
            return Task.FromResult(new AlgoModelEnumReply { Code = StatusCode.Success, Data = new() { ModelList = { models }, Model = models.First(m => m.Code == model) } });
        }
    }

    public override Task<AlgoModelChangeReply> AlgoModelChange(AlgoModelChangeParams request, ServerCallContext context)
    {
        if (models.All(m => m.Code != request.Code))
        {
            return Task.FromResult(new AlgoModelChangeReply { Code = StatusCode.ErrInputParam, Msg = $"no model {request.Code}" });
        }
        lock (sync) model = self.AlgoModelCode = request.Code;
        return Task.FromResult(new AlgoModelChangeReply { Code = StatusCode.Success });
    }

    /// <summary>Full replaces the SKU data; Incr adds or updates by code.</summary>
    public override Task<SkuDataImportReply> SkuDataImport(SkuDataImportParams request, ServerCallContext context)
    {
        lock (sync)
        {
            if (request.Mode == SkuDataImportMode.Full) skus.Clear();
            foreach (var sku in request.SkuList.Where(s => !string.IsNullOrEmpty(s.Sku?.Code))) skus[sku.Sku.Code] = sku.Clone();
        }
        return Task.FromResult(new SkuDataImportReply { Code = StatusCode.Success });
    }

    /// <summary>Each SKU's learned images are its icon candidates, under the folder they are kept in.</summary>
    public override Task<SkuDataIconMatchReply> SkuDataIconMatch(SkuDataIconMatchParams request, ServerCallContext context)
    {
        var data = new SkuDataIconMatchReply.Types.Data { DownloadUrlPrefix = new Uri(featFolder).AbsoluteUri };
        lock (sync)
        {
            foreach (var sku in request.SkuList)
            {
                var icon = new SkuIconInfo { Sku = sku, KeywordList = { sku.Name } };
                if (learned.TryGetValue(sku.Code, out var entry))
                {
                    icon.IconList.Add(entry.Samples.Select(s => Path.GetFileName(s.Path)));
                    icon.PreLearningLabel = entry.Samples.Count;
                }
                data.SkuIconList.Add(icon);
            }
        }
        return Task.FromResult(new SkuDataIconMatchReply { Code = StatusCode.Success, Data = data });
    }

    private AutoSyncDeviceInfo SelfDevice() => new()
    {
        DeviceSN = deviceSN, HostName = self.HostName, SystemType = self.SystemType, AlgoModel = model,
        ServicePort = port, IpAddrList = { "127.0.0.1" }, DataSyncRule = self.DataSyncRule, Status = true,
    };

    private void LeaveGroup()
    {
        if (groups.TryGetValue(self.GroupID, out var group))
        {
            group.DeviceInfoList.Remove(group.DeviceInfoList.FirstOrDefault(d => d.DeviceSN == deviceSN));
        }
        self.GroupID = self.GroupName = string.Empty;
    }

    private void JoinGroup(string groupID, string groupName)
    {
        LeaveGroup();
        if (!groups.TryGetValue(groupID, out var group))
        {
            groups[groupID] = group = new AutoSyncGroupInfo { GroupID = groupID, GroupName = groupName, GroupUpdateAt = (ulong)Now() };
        }
        group.DeviceInfoList.Add(SelfDevice());
        self.GroupID = groupID;
        self.GroupName = group.GroupName;
        self.GroupUpdateAt = group.GroupUpdateAt;
    }

    public override Task<AutoSyncGetSelfInfoReply> AutoSyncGetSelfInfo(AutoSyncGetSelfInfoParams request, ServerCallContext context)
    {
        lock (sync) return Task.FromResult(new AutoSyncGetSelfInfoReply { Code = StatusCode.Success, Data = self.Clone() });
    }

    public override Task<AutoSyncGetGroupsInfoReply> AutoSyncGetGroupsInfo(AutoSyncGetGroupsInfoParams request, ServerCallContext context)
    {
        lock (sync)
        {
            return Task.FromResult(new AutoSyncGetGroupsInfoReply { Code = StatusCode.Success, Data = new() { Groups = { groups.Values.Select(g => g.Clone()) } } });
        }
    }

    public override Task<AutoSyncCreateGroupReply> AutoSyncCreateGroup(AutoSyncCreateGroupParams request, ServerCallContext context)
    {
        if (string.IsNullOrWhiteSpace(request.GroupName))
        {
            return Task.FromResult(new AutoSyncCreateGroupReply { Code = StatusCode.ErrInputParam, Msg = "no group name" });
        }
        lock (sync) JoinGroup(Guid.NewGuid().ToString("N"), request.GroupName);
        return Task.FromResult(new AutoSyncCreateGroupReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncJoinGroupReply> AutoSyncJoinGroup(AutoSyncJoinGroupParams request, ServerCallContext context)
    {
        if (string.IsNullOrEmpty(request.GroupID))
        {
            return Task.FromResult(new AutoSyncJoinGroupReply { Code = StatusCode.ErrInputParam, Msg = "no group" });
        }
        lock (sync) JoinGroup(request.GroupID, request.GroupName);
        return Task.FromResult(new AutoSyncJoinGroupReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncExitGroupReply> AutoSyncExitGroup(AutoSyncExitGroupParams request, ServerCallContext context)
    {
        lock (sync) LeaveGroup();
        return Task.FromResult(new AutoSyncExitGroupReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncUpdateGroupNameReply> AutoSyncUpdateGroupName(AutoSyncUpdateGroupNameParams request, ServerCallContext context)
    {
        lock (sync)
        {
            if (!groups.TryGetValue(self.GroupID, out var group) || string.IsNullOrWhiteSpace(request.GroupName))
            {
                return Task.FromResult(new AutoSyncUpdateGroupNameReply { Code = StatusCode.ErrInputParam, Msg = "not in a group, or no name" });
            }
            group.GroupName = self.GroupName = request.GroupName;
            group.GroupUpdateAt = self.GroupUpdateAt = (ulong)Now();
        }
        return Task.FromResult(new AutoSyncUpdateGroupNameReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncSetIntervalTimeReply> AutoSyncSetIntervalTime(AutoSyncSetIntervalTimeParams request, ServerCallContext context)
    {
        lock (sync)
        {
            self.BroadcastInterval = request.BroadcastInterval;
            self.PullInterval = request.DataSyncInterval;
        }
        return Task.FromResult(new AutoSyncSetIntervalTimeReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncUpdateDataSyncRuleReply> AutoSyncUpdateDataSyncRule(AutoSyncUpdateDataSyncRuleParams request, ServerCallContext context)
    {
        lock (sync)
        {
            self.DataSyncRule = request.DataSyncRule;
            self.DataPullRule = request.DataPullRule;
            self.DataImportRule = request.DataImportRule;
            foreach (var device in groups.Values.SelectMany(g => g.DeviceInfoList).Where(d => d.DeviceSN == deviceSN)) device.DataSyncRule = request.DataSyncRule;
        }
        return Task.FromResult(new AutoSyncUpdateDataSyncRuleReply { Code = StatusCode.Success });
    }

    public override Task<AutoSyncRemoveDeviceReply> AutoSyncRemoveDevice(AutoSyncRemoveDeviceParams request, ServerCallContext context)
    {
        lock (sync)
        {
            if (!groups.TryGetValue(request.GroupID, out var group) || group.DeviceInfoList.All(d => d.DeviceSN != request.DeviceSN))
            {
                return Task.FromResult(new AutoSyncRemoveDeviceReply { Code = StatusCode.ErrInputParam, Msg = "no such device in the group" });
            }
            if (request.DeviceSN == deviceSN && self.GroupID == request.GroupID)
            {
                LeaveGroup();
            }
            else
            {
                group.DeviceInfoList.Remove(group.DeviceInfoList.First(d => d.DeviceSN == request.DeviceSN));
            }
        }
        return Task.FromResult(new AutoSyncRemoveDeviceReply { Code = StatusCode.Success });
    }
}
