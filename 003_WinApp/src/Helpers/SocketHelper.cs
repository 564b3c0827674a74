using Serilog;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WinApp.Helpers
{
    /// <summary>
    /// Sends one JSON request to a local TCP service and returns its reply, or an empty string on
    /// any error.
    /// </summary>
    public class SocketHelper
    {

        //添加一个发送方法
        public static string SendData(string json)
        {

            IPAddress ipAddress = IPAddress.Parse("127.0.0.1");
            IPEndPoint endPoint = new IPEndPoint(ipAddress, 9314);
            // 创建Socket实例
            using (Socket socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    // 连接到服务器
                    socket.Connect(endPoint);

                    // 发送数据
                    byte[] buffer = Encoding.UTF8.GetBytes(json);
                    socket.Send(buffer);
                    // Closing the send side tells the server the request is complete before the
                    // reply is read.
                    socket.Shutdown(SocketShutdown.Send);

                    // 接收响应
                    byte[] responseBuffer = new byte[1024];
                    // Only one Receive call is made into a 1024-byte buffer, so the reply is cut
                    // at the first chunk or 1024 bytes; a multi-byte UTF-8 character split at the
                    // end decodes as a replacement character.
                    int bytesReceived = socket.Receive(responseBuffer);
                    string response = Encoding.UTF8.GetString(responseBuffer, 0, bytesReceived);
                    return response;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    return string.Empty;
                }
                finally
                {
                    // 关闭连接
                    if (socket.Connected)
                    {
                        socket.Shutdown(SocketShutdown.Both);
                        socket.Close();
                    }
                }
            }


        }
    }
}
