/*
 * Plain data shapes with no logic of their own. An envelope carries a status code, a message, an
 * error class name and one Data page. The page holds a list of RecordsItem product entries with
 * paging, domain and sync fields. Records pairs a Data page with a separate count.
 */
using WinApp.Common;

namespace WinApp.Models.Http;

public class HttpCloudProducts
{
    public int Code { get; set; }

    public string Msg { get; set; }

    public Data Data { get; set; }

    public string ErrorClazzName { get; set; }
}

public class Data
{
    public List<RecordsItem> Records { get; set; }

    public int Total { get; set; }

    public int PageNum { get; set; }

    public string PageSize { get; set; }

    public string Domain { get; set; }

    public SyncType SyncType { get; set; }

    public long LastTime { get; set; }
}

public class RecordsItem
{
    public string SkuCode { get; set; }

    public string SkuName { get; set; }

    public string Barcode { get; set; }

    public string ImageUrl { get; set; }

    public int Price { get; set; }

    public PriceUnit PriceUnit { get; set; }

    public int Shelved { get; set; }

    public int Locked { get; set; }

    public int Tare { get; set; }

    public string Pinyin { get; set; }

    public DeleteState Deleted { get; set; }

    public SourceType SourceType { get; set; }

    public long MainVersion { get; set; }

    public long PriceVersion { get; set; }

    public long IconVersion { get; set; }

    public string UnitName { get; set; }

    public int OriginMemberPrice { get; set; }

    public int Collected { get; set; }

    public ServerIconStrategy IconStrategy { get; set; }

    /// <summary>
    /// Its setter is internal, so only code inside this assembly can assign the demo flag, unlike
    /// every other property in these classes.
    /// </summary>
    public LocalDemoFlag DemoFlag { get; internal set; }
}

/// <summary>
/// As a positional record, its equality compares Data by reference, since Data does not override
/// Equals, and TotalCount by value.
/// </summary>
public record Records(Data Data, int TotalCount);
