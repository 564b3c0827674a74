/*
 * Builds the rows of a report table. LoadReportsAsync empties Model, awaits the report records
 * from ReportService and turns each into a ReportShow of display strings, logging start and end.
 * ReportShow holds the formatted values a view binds to.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Serilog;
using WinApp.Common;
using WinApp.Service;

namespace WinApp.ViewModels;

[Export]
public partial class ReportWindowViewModel : BaseViewModel
{
    [ObservableProperty]
    ObservableCollection<ReportShow> model = [];

    readonly ReportService reportService;

    public ReportWindowViewModel(ReportService service)
    {
        reportService = service;
    }

    internal async Task LoadReportsAsync()
    {
        // Replacing the collection rather than appending means a reload shows only the freshly
        // fetched records.
        this.Model = [];
        Log.Information("拉取统计信息开始");
        var reportLogs = await reportService.GetAllReports();
        foreach (var item in reportLogs)
        {
            // Amount is stored in hundredths, so 12345 becomes "123.45". The rates divide by
            // TotalCount, so a NO1Count of 45 out of 50 gives "0.90".
            ReportShow show = new()
            {
                Date = item.Date.ToString("yyyy-MM-dd"),
                Count = item.TotalCount,
                Amount = $"{(decimal)item.Amount / 100m:0.00}",
                Top1RecogRate = ((double)item.NO1Count / item.TotalCount).ToString("0.00"),
                TotalRecogRate = ((double)item.Count / item.TotalCount).ToString("0.00"),
            };
            this.Model.Add(show);
        }
        Log.Information("拉取统计信息结束");
    }
}

public class ReportShow
{
    public string Date { get; set; }
    public nint Count { get; set; }
    public string Amount { get; set; }
    public string Top1RecogRate { get; set; }
    public string TotalRecogRate { get; set; }
}
