/*
 * Table-mapped row of counts and an amount, read and written through SqlSugar.
 */
using SqlSugar;
using System;

namespace WinApp.Models
{
    public class ReportModel
    {
        /// <summary>
        /// As primary key, each distinct Date value identifies exactly one row.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public DateTime Date { get; set; }

        public int Count { get; set; }

        public int NO1Count { get; set; }
        public int TotalCount { get; set; }
        public int Amount { get; set; }
    }
}
