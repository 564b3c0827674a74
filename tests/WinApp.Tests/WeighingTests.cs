using System.Diagnostics;
using System.Text;
using Interop.hhdspmcLib;
using NORVANOR.Common.Enums;
using WinApp.Extern;

namespace WinApp.Tests;

/// <summary>
/// Scale drivers read from a pseudo-terminal pair made by socat: the driver (or the serial
/// monitor stand-in) opens one end, the test writes the scale's frames to the other.
/// </summary>
public sealed class WeighingTests : IDisposable {
    private readonly string dir = Directory.CreateTempSubdirectory("pty").FullName;
    private readonly Process socat;

    public WeighingTests() {
        socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/app pty,raw,echo=0,link={dir}/scale");
        for (var i = 0; i < 50 && !(File.Exists($"{dir}/app") && File.Exists($"{dir}/scale")); i++) Thread.Sleep(100);
    }

    public void Dispose() {
        socat.Kill();
        socat.Dispose();
        Directory.Delete(dir, true);
    }

    private void Send(byte[] frame) {
        using var scale = new FileStream($"{dir}/scale", FileMode.Open, FileAccess.Write);
        scale.Write(frame);
    }

    [Fact]
    public async Task DoubleScreenDriverReadsWhatTheMonitorSees() {
        var driver = new NiKeSiDouble();
        Assert.True(driver.Connect(new SerialMonitorClass(), new Device($"{dir}/app")));
        try {
            // 26 bytes: 01 02 header, status bit 0 of byte 13 (stable), signed kilograms in 15..20.
            var frame = new byte[26];
            frame[0] = 0x01;
            frame[1] = 0x02;
            frame[13] = 0x01;
            Encoding.ASCII.GetBytes("-1.250").CopyTo(frame, 15);
            Send(frame);
            WeightStatus status = default;
            var g = 0;
            for (var i = 0; i < 50 && g == 0; i++) {
                await Task.Delay(100);
                driver.Read(ref status, ref g);
            }
            Assert.Equal((WeightStatus.Stable, -1250), (status, g));
        }
        finally {
            driver.Exit();
        }
    }
}
