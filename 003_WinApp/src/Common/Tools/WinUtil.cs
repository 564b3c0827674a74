/*
 * Static helpers for the host machine. They list serial ports and the IPv4 addresses of active
 * network interfaces, build a default device name, locate a UIConfig image by bare file name, and
 * find the WPF window that hosts a control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Linq;
using WinApp.Models;

namespace WinApp.Common.Tools;

public static class WinUtil
{
    public static string[] GetPortNames()
    {
        return SerialPort.GetPortNames();
    }

    public static List<string> GetIPAddresses()
    {
        var list = new List<string>();
        // Only interfaces reporting Up are read, and IPv6 addresses are skipped. Order follows
        // interface enumeration.
        foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            if (networkInterface.OperationalStatus == OperationalStatus.Up)
                foreach (UnicastIPAddressInformation ip in networkInterface.GetIPProperties().UnicastAddresses)
                    if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        list.Add(ip.Address.ToString());

        return list;
    }

    public static string DefaultDeviceName()
    {
        var ran = new Random((int)DateTime.Now.Ticks);
        const string abcCc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        var index = ran.Next(0, abcCc.Length);
        var ip = Device.Instance.IPAddressList.FirstOrDefault("");
        return ip + abcCc[index];
    }

    /// <summary>
    /// Find Image  
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string FindImage(string fileName)
    {
        var path = Path.Combine(Environment.CurrentDirectory, "UIConfig");
        if (Directory.Exists(path))
        {
            var files = Directory.GetFiles(path);
            // Compares names without extension and ignoring case, so "logo" finds "Logo.png". With
            // several matches, the first in GetFiles order wins, and an empty string means none
            // was found.
            var file = files.Where(x => Path.GetFileNameWithoutExtension(x).Equals(fileName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            if(null!= file)
                return file;  
        } 
        return string.Empty;
    }

    /// <summary>
    /// 控件所在的窗口（类型不符时为 null）。签名里不出现 WPF 类型，WinUtil 的其他方法不必加载 WPF
    /// </summary>
    public static T FindParentWindow<T>(this object child) where T : class
    {
        // The cast throws InvalidCastException when child is not a DependencyObject. The result is
        // null when no window hosts it or the window is not a T.
        return System.Windows.Window.GetWindow((System.Windows.DependencyObject)child) as T;
    }
}
