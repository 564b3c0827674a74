/*
 * Managed signature for a Windows hook callback: a code, a WPARAM and an LPARAM in, an LRESULT
 * out.
 */
namespace Windows.Win32.UI.WindowsAndMessaging
{
	/// <summary>
	/// Keep each delegate instance referenced for as long as native code holds its pointer.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
	[global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Winapi)]
	internal delegate Windows.Win32.Foundation.LRESULT HOOKPROC(int code, Windows.Win32.Foundation.WPARAM wParam, Windows.Win32.Foundation.LPARAM lParam);
}
