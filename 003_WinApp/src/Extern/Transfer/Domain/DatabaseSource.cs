using System.ComponentModel;
using WinApp.Common;

namespace WinApp.Extern.Transfer.Domain;

/// <summary>
/// 数据库源
/// </summary>
public class DatabaseSource
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    [Description("数据库类型")]
    public DbTypes DbType { get; set; }

    /// <summary>
    /// 数据库地址
    /// </summary>
    [Description("数据库地址")]
    public string? Host { get; set; }

    /// <summary>
    /// 数据库端口
    /// </summary>
    [Description("数据库端口")]
    public int Port { get; set; }

    /// <summary>
    /// 数据库帐号
    /// </summary>
    [Description("数据库帐号")]
    public string? Username { get; set; }

    /// <summary>
    /// 数据库密码
    /// </summary>
    [Description("数据库密码")]
    public string? Password { get; set; }

    /// <summary>
    /// 数据库库名
    /// </summary>
    [Description("数据库库名")]
    public string? Database { get; set; }
}
