/*
 * Holds a position, a size and an identifier string.
 */
using System.Drawing;

namespace WinApp.Models.Setting;

public class ScreenshotDomain
{
    public Point Position { get; set; }
    public Size Size { get; set; }
    public string ID { get; set; }
}
