/*
 * Loads a native library by name and resolves its exported functions for SQLitePCL, so the dynamic
 * provider can bind to a chosen SQLite build.
 */
using System.Runtime.InteropServices;

namespace NORVANOR.Sqlitex {
    public class NativeLibraryAdapter:SQLitePCL.IGetFunctionPointer {

        #region · 变量 ·

        private readonly IntPtr _library;

        #endregion

        #region + NativeLibraryAdapter 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        ///<param name="name">参数 : 动态库名称</param>
        public NativeLibraryAdapter(string name) {
            // NativeLibrary.Load throws if the library cannot be found or loaded.
            this._library = NativeLibrary.Load(name);
        }
        #endregion

        #region + GetFunctionPointer 获取函数指针
        /// <summary>
        /// 获取函数指针
        /// </summary>
        ///<param name="name">参数 : 函数名称</param>
        public IntPtr GetFunctionPointer(string name) {
            // A missing export yields IntPtr.Zero instead of throwing.
            return NativeLibrary.TryGetExport(this._library, name, out var pointer) ? pointer : IntPtr.Zero;
        }
        #endregion

    }
}
