using System.Collections.Generic;

namespace NORVANOR.SDKLib
{
    /// <summary>
    /// AI 识别子进程启动参数
    /// </summary>
    public class AiProcessParameter
    {
        /// <summary>gRPC 端口</summary>
        public int Port { get; set; }

        /// <summary>厂商代码 (-vc)</summary>
        public string Code { get; set; } = string.Empty;

        /// <summary>厂商密钥 (-vk)</summary>
        public string Key { get; set; } = string.Empty;

        /// <summary>jalsadexsdk.exe 所在目录</summary>
        public string WorkPath { get; set; } = ".";

        /// <summary>子进程环境变量</summary>
        public Dictionary<string, string> Envs { get; set; } = new();
    }
}
