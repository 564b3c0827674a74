/*
 * Table-mapped key/value setting row for SqlSugar.
 */
using SqlSugar;

namespace WinApp.Models
{
    public class SettingsModel
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string? SettingKey { get; set; }

        /// <summary>
        /// The column accepts null, so a key may exist without a value.
        /// </summary>
        [SugarColumn(IsNullable = true)]
        public string? SettingValue { get; set; }
    }
}
