using System.Collections.Generic;
using WinApp.Common;

namespace WinApp.Extern.Transfer.Domain;

/// <summary>
///     数据库类型
/// </summary>
public class DatabaseDescription
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public IEnumerable<CustomNameValue<string, int>> DbTypes { get; set; }

    /// <summary>
    /// 价格单位
    /// </summary>
    public IEnumerable<CustomNameValue<string, int>> PriceUnits { get; set; }

    /// <summary>
    /// 计量单位字段
    /// </summary>
    public IEnumerable<CustomNameValue<string, string>> WeightUnitFields { get; set; }

    /// <summary>
    /// 所有字段
    /// </summary>
    public IEnumerable<CustomNameValue<string, string>> Fields { get; set; }
}
