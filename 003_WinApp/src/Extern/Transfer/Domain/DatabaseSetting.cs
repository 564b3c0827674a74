using System.Collections.Generic;
using WinApp.Common;

namespace WinApp.Extern.Transfer.Domain;

/// <summary>
/// 几个包含的子类型
/// </summary>
public class DatabaseSetting
{
    /// <summary>
    /// 对应哪个数据类型和连接字符串
    /// </summary>
    public DatabaseSource Source { get; set; } = new DatabaseSource();

    /// <summary>
    /// 对应哪个表 何种查询参数
    /// </summary>
    public DatabaseField Field { get; set; } = new DatabaseField();

    /// <summary>
    /// 计量单位字段
    /// </summary>
    public WeightUnitField WeightUnitField { get; set; } = new WeightUnitField();

    /// <summary>
    /// 可以自定义的查询参数
    /// </summary>
    public List<CustomArgument> Arguments { get; set; } = new List<CustomArgument>();

    /// <summary>
    /// 用户输入的SQL语句
    /// </summary>
    public string Sql { get; set; }
    
    /// <summary>
    /// 销售计量
    /// </summary>
    public SaleUnit SaleUnit { get; set; }
}
