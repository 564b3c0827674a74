namespace NORVANOR.SDKLib
{
    /// <summary>
    /// SDK 调用结果
    /// </summary>
    public class Response
    {
        public Solvinix.JalsaDexPb.StatusCode Code { get; set; }

        public string Msg { get; set; } = string.Empty;
    }
}
