namespace WinApp.Common
{
    /// <summary>
    /// 不等待地运行任务：完成后调用 onCompleted，出错时调用 onError
    /// </summary>
    public static class TaskExtensions
    {
        public static async void Await(this Task task, Action onCompleted, Action<Exception> onError)
        {
            try
            {
                await task;
                onCompleted();
            }
            catch (Exception ex)
            {
                onError(ex);
            }
        }
    }
}
