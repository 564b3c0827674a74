using System.Windows.Forms;

namespace WinApp.Common.Tools
{
    public enum KeyActions
    {
        Down,
        Up
    }

    /// <summary>
    /// Raised for each key press (KeyboardHook raises Down); the bool result goes back to the code
    /// raising it.
    /// </summary>
    public delegate bool KeyPressEvent(KeyActions action, Keys key);
}
