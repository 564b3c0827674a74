using System.ComponentModel;

namespace WinApp.Extern.Transfer.Domain;

/// <summary>
/// Each property holds the name of a source column, labelled by its Description, that maps to one
/// product field.
/// </summary>
public class DatabaseField
{
    /// <summary>
    /// 商品编号
    /// </summary>
    [Description("商品编号")]
    public string? SkuCode { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    [Description("商品名称")]
    public string? SkuName { get; set; }

    /// <summary>
    /// 商品单价
    /// </summary>
    [Description("商品单价")]
    public string? Price { get; set; }

    /// <summary>
    /// 计价方式
    /// </summary>
    [Description("计价方式")]
    public string? PriceMethod { get; set; }

    /// <summary>
    /// 货号/条码
    /// </summary>
    [Description("货号/条码")]
    public string? SkuItemNo { get; set; }

    /// <summary>
    /// 拼音
    /// </summary>
    [Description("拼音")]
    public string? Pinyin { get; set; }
}
