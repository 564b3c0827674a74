/*
 * Reads and saves ReportModel rows, with each call working through db.CopyNew().
 */
using SqlSugar;
using WinApp.Common;
using WinApp.DBDataAccess;
using WinApp.Models;

namespace WinApp.Service;

[Export]
public class ReportService(DbContext db)
{
    public async Task<ReportModel?> GetCurrentReport(DateTime date)
    {
        // The date must match exactly, time part included; no match yields null.
        return await db.CopyNew().Queryable<ReportModel>().FirstAsync(c => c.Date == date);
    }
    
    internal async Task<List<ReportModel>> GetAllReports()
    {
        // Returns at most ten reports, newest date first.
        return await db.CopyNew().Queryable<ReportModel>()
            .OrderBy(c => (object)c.Date, OrderByType.Desc)
            .Take(10)
            .ToListAsync();
    }

    internal async Task SaveReport(ReportModel report)
    {
        await db.CopyNew().Storageable(report)
            .ExecuteCommandAsync();
    }
}
