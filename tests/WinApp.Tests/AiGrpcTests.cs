using System.Diagnostics;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using Solvinix.JalsaDexPb;

namespace WinApp.Tests;

/// <summary>
/// Each test starts the engine stand-in through the SDK's own AiProcess, as the app does, and
/// stops it with UnInit.
/// </summary>
[Collection("Engine")]
public class AiGrpcTests : IDisposable {
    private readonly AiGrpc ai = AiGrpc.Instance;
    private readonly Response started;
    private static readonly SkuInfo Apple = new() { Code = "1001", Name = "Apple" };
    private static readonly SkuInfo Pear = new() { Code = "1002", Name = "Pear" };

    public AiGrpcTests() => started = TestEngine.Start();

    public void Dispose() => TestEngine.Stop();

    [Fact]
    public void RunConnectsAndUnInitStopsTheEngine() {
        Assert.Equal(StatusCode.Success, started.Code);
        Assert.Equal(StatusCode.Success, ai.GetVersion().code);

        ai.UnInit();
        Assert.Empty(Process.GetProcessesByName("jalsadexsdk"));
        Assert.Equal(StatusCode.ErrUnknow, ai.GetVersion().code);
    }

    [Fact]
    public async Task AdvancedConfigSetThenGetReturnsTheValue() {
        Assert.Equal(StatusCode.Success, ai.AdvancedConfigSet<uint>(AdvancedConfigKey.MaxOutputNum, 7u).code);
        Assert.Equal(7u, (await ai.AdvancedConfigGetAsync<uint>(AdvancedConfigKey.MaxOutputNum)).reply.Data.Uint32Val);

        ai.AdvancedConfigSet<string>(AdvancedConfigKey.DetectMode, "auto");
        Assert.Equal("auto", (await ai.AdvancedConfigGetAsync<string>(AdvancedConfigKey.DetectMode)).reply.Data.StringVal);

        // A type the SDK does not map is sent without a value.
        ai.AdvancedConfigSet<double>(AdvancedConfigKey.BaizeThreshold, 0.5);
        Assert.Equal(AdvancedConfigGetReply.Types.Data.ValueOneofCase.None,
                     (await ai.AdvancedConfigGetAsync<double>(AdvancedConfigKey.BaizeThreshold)).reply.Data.ValueCase);
    }

    [Fact]
    public async Task StableWeightRecognisesTheLearnedSku() {
        await ai.SkuDataImport(new[] { Apple, Pear }.Select(s => new SkuStatusInfo { Sku = s, Status = SkuStatus.Normal }));
        Assert.Equal(StatusCode.Success, (await ai.AiLearningAsync(1, LearningMode.Search, Pear, null)).code);

        var result = await TestEngine.Recognise();
        Assert.Equal("1002", result.Data.SkuList[0].Code);
        Assert.Equal(AiGrpc.RecognizeType.Auto.ToString(), result.Data.TransparentData);
    }

    [Fact]
    public void LearnedImagesAreListedRemovedAndCleared() {
        var first = ai.AiFastLearning(Apple).reply.Data.FeatImg;
        ai.AiFastLearning(Apple);
        var images = ai.SkuFeatQueryImage(Apple).reply.Data.FeatImgList;
        Assert.Equal(2, images.Count);
        Assert.True(File.Exists(first.Path));

        Assert.Equal(StatusCode.Success, ai.SkuFeatRemove(Apple, first.Id).code);
        Assert.Single(ai.SkuFeatQueryImage(Apple).reply.Data.FeatImgList);
        Assert.Equal(StatusCode.ErrInputParam, ai.SkuFeatRemove(Apple, first.Id).code);

        ai.SkuFeatClear(new[] { Apple });
        Assert.Empty(ai.SkuFeatQueryImage(Apple).reply.Data.FeatImgList);
    }

    [Fact]
    public async Task ExportedLearnDataComesBackAfterClear() {
        Assert.Equal(StatusCode.ErrExportLearnDataEmpty, (await ai.LearnDataExportAsync(LearnDataExportMode.Full)).code);
        ai.AiFastLearning(Apple);
        var export = await ai.LearnDataExportAsync(LearnDataExportMode.Full);
        Assert.Equal(1, export.reply.Data.SuccessCount);

        await ai.LearnDataClearAsync();
        Assert.Empty(ai.SkuFeatQueryImage(Apple).reply.Data.FeatImgList);

        Assert.Equal(StatusCode.Success, (await ai.LearnDataImportAsync(export.reply.Data.Data_, LearnDataImportMode.Full)).code);
        Assert.Single(ai.SkuFeatQueryImage(Apple).reply.Data.FeatImgList);
        Assert.Equal(StatusCode.Success, (await ai.LearnDataUploadAsync()).code);
    }

    [Fact]
    public async Task AutoSyncGroupsFollowEachCall() {
        await ai.AutoSyncCreateGroupAsync("Front");
        var group = (await ai.AutoSyncGetGroupsInfoAsync()).reply.Data.Groups.Single();
        var device = group.DeviceInfoList.Single().DeviceSN;

        await ai.AutoSyncUpdateGroupNameAsync("Back");
        await ai.AutoSyncSetIntervalTimeAsync(10, 20);
        await ai.AutoSyncUpdateDataSyncRuleAsync(new AutoSyncUpdateDataSyncRuleParams { DataSyncRule = AutoSyncDataSyncRule.OnlySend });
        var self = (await ai.AutoSyncGetSelfInfoAsync()).reply.Data;
        Assert.Equal(("Back", 10u, 20u, AutoSyncDataSyncRule.OnlySend), (self.GroupName, self.BroadcastInterval, self.PullInterval, self.DataSyncRule));

        await ai.AutoSyncExitGroupAsync();
        Assert.Empty((await ai.AutoSyncGetSelfInfoAsync()).reply.Data.GroupID);
        await ai.AutoSyncJoinGroupAsync(group.GroupID, "Back");
        Assert.Equal(group.GroupID, (await ai.AutoSyncGetSelfInfoAsync()).reply.Data.GroupID);

        Assert.Equal(StatusCode.Success, (await ai.AutoSyncRemoveDeviceAsync(group.GroupID, device)).code);
        Assert.Empty((await ai.AutoSyncGetGroupsInfoAsync()).reply.Data.Groups.Single().DeviceInfoList);
    }

    [Fact]
    public async Task CameraFramesFollowTheChosenResolution() {
        var cameras = (await ai.CameraEnumAsync()).reply.Data;
        var wide = cameras.CameraList[0].ResolutionInfoList.Last();
        Assert.Equal(StatusCode.Success, (await ai.CameraChangeAsync(cameras.CameraList[0].Id, wide)).code);
        Assert.Equal(StatusCode.ErrCamera, (await ai.CameraChangeAsync("missing", wide)).code);

        var range = (await ai.CameraDetectRangeGet(wide.Width / 2, wide.Height / 2, new CancellationTokenSource())).reply.Data;
        Assert.Equal((wide.Width / 2, wide.Height / 2), (range.RenderWidth, range.RenderHeight));

        var frame = (await ai.CameraFrameAsync(new CancellationTokenSource())).reply.Data;
        Assert.Equal((wide.Width, wide.Height), (frame.ImageWidth, frame.ImageHeight));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, frame.ImageData.Take(2));
    }

    [Fact]
    public async Task AlgorithmModelsCanBeChanged() {
        var models = (await ai.AlgoModelEnumAsync()).reply.Data;
        var other = models.ModelList.First(m => m.Code != models.Model.Code);
        Assert.Equal(StatusCode.Success, (await ai.AlgoModelChangeAsync(other.Code)).code);
        Assert.Equal(other.Code, ai.AlgoModelEnum().reply.Data.Model.Code);
        Assert.Equal(StatusCode.ErrInputParam, ai.ChangeAlgoModel(999).code);
    }

    [Fact]
    public async Task IconMatchOffersTheLearnedImages() {
        var sample = ai.AiFastLearning(Apple).reply.Data.FeatImg;
        var match = (await ai.SkuDataIconMatchAsync(new[] { Apple, Pear })).reply.Data;
        Assert.Equal(Path.GetFileName(sample.Path), match.SkuIconList.Single(i => i.Sku.Code == "1001").IconList.Single());
        Assert.Empty(match.SkuIconList.Single(i => i.Sku.Code == "1002").IconList);
    }

    [Fact]
    public async Task DeviceInfoFromTheEngineLeavesTheDeviceNotActivated() {
        Assert.True(await WinApp.Common.Tools.Utils.GetDeviceInfo());
        Assert.Equal(Environment.MachineName, WinApp.Models.Device.Instance.DeviceSN);
        Assert.NotNull(WinApp.Models.Device.Instance.ShopInfo);
        Assert.False(WinApp.Models.Device.Instance.IsActivated);
    }

    [Fact]
    public async Task DeviceIsNotActivatedAndActivationIsRefused() {
        Assert.Empty((await ai.DeviceGetInfoAsync()).reply.Data.DeviceInfo.ActivateInfo.ActivateCode);
        var activate = await ai.DeviceActivateAsync("ANY-CODE", new ShopInfo { Code = "S1" });
        Assert.Equal(StatusCode.ErrDeviceNotActivate, activate.code);
        Assert.Empty((await ai.DeviceGetInfoAsync()).reply.Data.DeviceInfo.ActivateInfo.ActivateCode);

        Assert.Equal("设备未激活", AiGrpc.GetErrorPrompt(StatusCode.ErrDeviceNotActivate));
        Assert.Equal("设备激活过期", AiGrpc.GetErrorPrompt(StatusCode.ErrDeviceActivateExpire));
        Assert.Equal("错误代码:ErrDeviceRepeatFreeTrial", AiGrpc.GetErrorPrompt(StatusCode.ErrDeviceRepeatFreeTrial));
    }
}

public class AiGrpcWithoutEngineTests {
    [Fact]
    public async Task CallsBeforeRunReturnAnErrorCode() {
        var ai = new AiGrpc();
        Assert.Equal((null, StatusCode.ErrUnknow), (ai.GetVersion().reply, ai.GetVersion().code));
        Assert.Equal(StatusCode.ErrUnknow, (await ai.DeviceGetInfoAsync()).code);
    }
}
