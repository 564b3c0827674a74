namespace WinApp.Common
{
    /// <summary>
    /// 单实例检查：第一个实例持有命名互斥量直到进程结束
    /// </summary>
    public class SingleInstanceGuard
    {
        public static SingleInstanceGuard Instance { get; } = new();

        private readonly Mutex mutex;

        public bool IsOtherInstanceRunning { get; }

        private SingleInstanceGuard()
        {
            mutex = new Mutex(true, AppConstants.WorkFolderName + ".SingleInstance", out var createdNew);
            IsOtherInstanceRunning = !createdNew;
        }
    }
}
