// Test-time stand-in for WPF's WindowsBase (Microsoft.WindowsDesktop.App doesn't run on Linux):
// the value types the app's non-WPF classes (Settings, IniFile) hold, Point and Size, with
// "x,y" text in the invariant culture.
using System.Globalization;

namespace System.Windows
{
    public struct Point(double x, double y)
    {
        public double X { get; set; } = x;

        public double Y { get; set; } = y;

        public static Point Parse(string source)
        {
            var parts = source.Split(',');
            return new Point(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{X},{Y}");
    }

    public struct Size(double width, double height)
    {
        public double Width { get; set; } = width;

        public double Height { get; set; } = height;

        public static Size Parse(string source)
        {
            var parts = source.Split(',');
            return new Size(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{Width},{Height}");
    }
}
