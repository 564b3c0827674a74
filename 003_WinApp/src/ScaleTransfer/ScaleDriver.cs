/*
 * Binds a native library through P/Invoke: two cdecl callback types, functions that register them,
 * and an argument-free server entry point.
 */
using System;
using System.Runtime.InteropServices;

namespace ScaleTransfer
{
    internal static class ScaleDriver
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DataCallback(IntPtr data, int size);

        /// <summary>
        /// With no CharSet given, the string parameters are marshaled as ANSI strings.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void LogCallback(byte level, ulong tms, string msg, string file, string func);

        /// <summary>
        /// Keep a managed reference to the passed delegate while native code may call it, or the
        /// garbage collector can reclaim it.
        /// </summary>
        [DllImport("dll\\Driver\\scaletransfer.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "register_callback")]
        public static extern void RegisterCallback(DataCallback cb);

        [DllImport("dll\\Driver\\scaletransfer.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "register_log_callback")]
        public static extern void RegisterLogCallback(LogCallback cb);

        [DllImport("dll\\Driver\\scaletransfer.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "run_scale_server")]
        public static extern void RunScaleServer();

    }
}
