/*
 * Describes one product row for SqlSugar. SkuCode is the primary key, and most other columns are
 * declared nullable. The class also defines value equality: two instances are equal when their
 * code, name and barcode strings match. The hash combines those same three fields, so equal
 * objects always hash alike. Prices, versions and timestamps are kept as plain integers with no
 * conversion.
 */
using Solvinix.JalsaDexPb;
using SqlSugar;
using WinApp.Common;

namespace WinApp.Models;

public class SkuModel
{
    /// <summary>
    ///     商品的唯一(全局)ID.
    /// </summary>
    [SugarColumn(IsPrimaryKey = true)]
    public string SkuCode { get; set; }

    /// <summary>
    ///     商品组的唯一(全局)ID.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string SpuCode { get; set; }

    /// <summary>
    ///     商品名称.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string SkuName { get; set; }

    /// <summary>
    ///     商品条码.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string SkuItemNo { get; set; }

    /// <summary>
    ///     零售价格，以分为单位.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public int Price { get; set; }

    /// <summary>
    ///     商品单位.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public PriceUnit PriceUnit { get; set; }

    /// <summary>
    ///     商品单位名称.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string UnitName { get; set; }

    /// <summary>
    ///     商品上下架状态.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public SkuStatus Status { get; set; }

    /// <summary>
    ///     商品显示图标状态.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public IconStatus IconStatus { get; set; }

    /// <summary>
    ///     商品图片名称.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string IconName { get; set; }

    /// <summary>
    ///     商品图片本地路径.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string IconPath { get; set; }

    /// <summary>
    ///     商品图片云端路径.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string IconUrl { get; set; }

    /// <summary>
    /// This property has no SugarColumn attribute, unlike the ones around it, so SqlSugar's default
    /// column settings apply to it.
    /// </summary>
    public ServerIconStrategy IconStrategy { get; set; }

    /// <summary>
    ///     商品名拼音.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public string Pinyin { get; set; }

    /// <summary>
    ///     商品是否被删除.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public DeleteState IsDeleted { get; set; }

    /// <summary>
    ///     商品创建时间，毫秒级时间戳.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public long CreateTime { get; set; }

    /// <summary>
    ///     商品通用数据版本.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public long MainVersion { get; set; }

    /// <summary>
    ///     商品价格数据版本.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public long PriceVersion { get; set; }

    /// <summary>
    ///     商品图片数据版本.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public long IconVersion { get; set; }

    /// <summary>
    ///     商品更新时间，毫秒级时间戳.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public long UpdateTime { get; set; }

    /// <summary>
    ///     SKU 数据的来源， CLOUD, SPREADSHEET, ...
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public SourceType SourceType { get; set; } = SourceType.Cloud;

    /// <summary>
    /// There is no initializer here, so a new row gets the enum's default value, whereas SourceType
    /// above starts as Cloud.
    /// </summary>
    [SugarColumn(IsNullable = true)]
    public LocalDemoFlag DemoFlag { get; set; }

    /// <summary>
    /// It hashes only the fields that Equals compares. For example, two rows with the same code,
    /// name and barcode but prices 100 and 200 share one hash. All three have public setters, so
    /// changing any of them after the object is stored as a set member or dictionary key makes it
    /// impossible to find there.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(SkuCode, SkuName, SkuItemNo);
    }

    public override bool Equals(object obj)
    {
        // Null and objects that are not SkuModel are never equal to this instance.
        if (obj is not SkuModel other) return false;
        // The string == operator compares ordinally and treats two nulls as equal. So rows with
        // null names and barcodes match on SkuCode alone.
        return SkuCode == other.SkuCode && SkuName == other.SkuName && SkuItemNo == other.SkuItemNo;
    }

    /// <summary>
    /// Version, icon, unit-name and time fields are left out, and Price prints as the raw integer.
    /// </summary>
    public override string ToString() =>
        $"SPU:{SpuCode}, SKU:{SkuCode}, SkuName:{SkuName}, Barcode:{SkuItemNo}, Pinyin:{Pinyin}, Price:{Price}, PriceUnit:{PriceUnit}, Status:{Status}, IsDeleted:{IsDeleted}";
}
