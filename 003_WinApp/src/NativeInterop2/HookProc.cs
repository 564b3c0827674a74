namespace NativeInterop2
{
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
	[global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Winapi)]
	internal delegate ExplicitHandles.ExplicitHandle HookProc(int code, NativeUnsignedHandles.NativeUnsignedHandle wParam, ImplicitHandles.ImplicitHandle lParam);
}
