/*
 * Sends a JSON string to a local TCP service on loopback port 9314 and returns the whole UTF-8
 * reply, blocking until the server closes the connection. Any exception is logged and returned as
 * an empty string, so callers cannot tell a failure from an empty reply.
 */
using Serilog;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WinApp.Helpers
{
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
                    // Shutting down the send side marks the end of the request for the server,
                    // while the socket can still receive the reply.
                    socket.Shutdown(SocketShutdown.Send);

                    // 接收响应
                    byte[] responseBuffer = new byte[1024];
                    // Reads until the server closes its side, then decodes the whole reply at once
                    // so multi-byte UTF-8 characters are not split between chunks.
                    using (MemoryStream responseStream = new MemoryStream())
                    {
                        int bytesReceived;
                        // Receive returns 0 only once the server closes its side. No timeout is
                        // set, so until then this loop blocks.
                        while ((bytesReceived = socket.Receive(responseBuffer)) > 0)
                        {
                            responseStream.Write(responseBuffer, 0, bytesReceived);
                        }
                        string response = Encoding.UTF8.GetString(responseStream.ToArray());
                        return response;
                    }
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
                        // The finally block runs after the return above as well as after an error.
                        // It shuts down only a socket that is still connected, and the using block
                        // disposes the socket in every case.
                        socket.Shutdown(SocketShutdown.Both);
                        socket.Close();
                    }
                }
            }


        }
    }
}
