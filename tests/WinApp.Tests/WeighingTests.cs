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

    private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

    /// <summary>Reads the driver until it gives the weight asked for (or 5 s have passed).</summary>
    private static async Task<(WeightStatus, int)> ReadUntil(AbsWeight driver, int grams) {
        WeightStatus status = default;
        var g = int.MinValue;
        for (var i = 0; i < 50 && g != grams; i++) {
            await Task.Delay(100);
            driver.Read(ref status, ref g);
        }
        return (status, g);
    }

    [Fact]
    public async Task BplusReadsStableAndUnstableFramesAndSendsItsCommands() {
        var driver = new BplusImpl();
        Assert.True(driver.Connect($"{dir}/app", 9600));
        try {
            using var scale = new FileStream($"{dir}/scale", FileMode.Open, FileAccess.ReadWrite);
            var command = new byte[5];
            scale.ReadExactly(command);
            Assert.Equal("SIR\n\r", Encoding.ASCII.GetString(command));

            // 19 bytes from 'S': byte 1 ' ' is stable, bytes 8..13 the kilograms.
            Send(Ascii("S  WT   01.250kg \r\n"));
            Assert.Equal((WeightStatus.Stable, 1250), await ReadUntil(driver, 1250));
            Send(Ascii("SD WT   00.500kg \r\n"));
            Assert.Equal((WeightStatus.Unstable, 500), await ReadUntil(driver, 500));

            driver.Zero();
            var zero = new byte[3];
            scale.ReadExactly(zero);
            Assert.Equal("Z\r\n", Encoding.ASCII.GetString(zero));
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public async Task DaHuaDropsAFrameWithABadTrailerAndReadsTheNextOne() {
        var driver = new DaHuaImpl();
        Assert.True(driver.Connect($"{dir}/app", 9600));
        try {
            // 22 bytes: grams in the first five, 0A 0D at 20..21.
            Send(Ascii("00750               \n\r"));
            Assert.Equal((WeightStatus.Stable, 750), await ReadUntil(driver, 750));
            Send(Ascii("00900               \nX"));
            Assert.Equal(750, (await ReadUntil(driver, 900)).Item2);
            Send(Ascii("01000               \n\r"));
            Assert.Equal(1000, (await ReadUntil(driver, 1000)).Item2);
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public async Task ZhongKeS60ReadsTheWeightText() {
        var driver = new ZhongKeS60();
        Assert.True(driver.Connect($"{dir}/app", 9600));
        try {
            // From "WG", 20 bytes or more; the kilograms are characters 5..10.
            Send(Ascii("WG,S 02.340kg      \r\n"));
            Assert.Equal((WeightStatus.Stable, 2340), await ReadUntil(driver, 2340));
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public async Task LinLuoReadsItsLinesAndAShortLineGivesNoWeight() {
        var driver = new LinLuoImpl();
        Assert.True(driver.Connect($"{dir}/app", 9600));
        try {
            // A line of 17 characters or more: "ST" or "US", the kilograms in characters 6..13.
            Send(Ascii("ST,GS,  01.100kg\r\n"));
            Assert.Equal((WeightStatus.Stable, 1100), await ReadUntil(driver, 1100));
            Send(Ascii("US,GS,  00.300kg\r\n"));
            Assert.Equal((WeightStatus.Unstable, 300), await ReadUntil(driver, 300));
            Send(Ascii("ST,1\r\n"));
            await Task.Delay(500);
            Assert.Equal((WeightStatus.Under, 300), await ReadUntil(driver, 300));
            Send(Ascii("ST,GS,  00.900kg\r\n"));
            Assert.Equal((WeightStatus.Stable, 900), await ReadUntil(driver, 900));
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public async Task LinLuoDoubleReadsStableAndUnstableFrames() {
        // It reports by WeightEvent.
        var driver = new LinLuoDouble();
        var weights = new System.Collections.Concurrent.BlockingCollection<(WeightStatus, int)>();
        driver.WeightEvent += (g, status) => weights.Add((status, g));
        Assert.True(driver.Connect(new SerialMonitorClass(), new Device($"{dir}/app")));
        try {
            // 18 bytes: "ST" or "US", the kilograms in bytes 6..13.
            Send(Ascii("ST,GS,  01.100kg\r\n"));
            Assert.True(weights.TryTake(out var stable, 5000));
            Assert.Equal((WeightStatus.Stable, 1100), stable);
            Send(Ascii("US,GS,  00.300kg\r\n"));
            Assert.True(weights.TryTake(out var unstable, 5000));
            Assert.Equal((WeightStatus.Unstable, 300), unstable);
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public async Task JuLongReadsStableAndUnstableFrames() {
        var driver = new JuLongImpl();
        Assert.True(driver.Connect($"{dir}/app", 9600));
        try {
            // 10 bytes from 55 AA: status bit 0 of byte 4 (stable), sign bit of byte 5, grams in 7..8.
            Send([0x55, 0xAA, 0, 0, 0x01, 0, 0, 0x01, 0xF4, 0]);
            Assert.Equal((WeightStatus.Stable, 500), await ReadUntil(driver, 500));
            Send([0x55, 0xAA, 0, 0, 0x00, 0x80, 0, 0, 0xFA, 0]);
            Assert.Equal((WeightStatus.Unstable, -250), await ReadUntil(driver, -250));
        }
        finally {
            driver.Exit();
        }
    }

    [Fact]
    public void AclasFramesGiveStableUnstableAndOverloadAndABadHeaderGivesNoWeight() {
        // AclasOS2Compatible sets RtsEnable, which a pseudo-terminal refuses: the same 01 02
        // frames are read through its double-screen twin. It reports by WeightEvent.
        var driver = new AclasOS2CompatibleDouble();
        var weights = new System.Collections.Concurrent.BlockingCollection<(WeightStatus, int)>();
        driver.WeightEvent += (g, status) => weights.Add((status, g));
        Assert.True(driver.Connect(new SerialMonitorClass(), new Device($"{dir}/app")));
        try {
            // The event fires on every chunk read, repeating the last weight until a frame is whole.
            (WeightStatus, int) last = default;
            (WeightStatus, int) Next(string frame) {
                Send([0x01, 0x02, .. Ascii(frame)]);
                (WeightStatus, int) weight;
                do Assert.True(weights.TryTake(out weight, 5000), frame);
                while (weight == last);
                return last = weight;
            }
            // 16 bytes: 01 02, state S/U/F, sign, six characters of kilograms, the rest.
            Assert.Equal((WeightStatus.Stable, 1250), Next("S 01.250kg\r\n  "));
            Assert.Equal((WeightStatus.Unstable, -300), Next("U-00.300kg\r\n  "));
            Assert.Equal(WeightStatus.Overflow, Next("F 99.999kg\r\n  ").Item1);
            Assert.Equal((WeightStatus.Stable, 285), Next("S 00.285kg\r\n  ")); // 0.285 * 1000 is just under 285

            Send([0x01, 0x03, .. Ascii("S 05.000kg\r\n  ")]);
            Thread.Sleep(300); // read on its own: the driver frames a chunk from its first bytes
            Assert.Equal((WeightStatus.Stable, 700), Next("S 00.700kg\r\n  "));
        }
        finally {
            driver.Exit();
        }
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
