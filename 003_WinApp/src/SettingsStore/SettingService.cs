/*
 * Stores settings as key/value text rows behind a typed accessor. SettingsAccessor keys reads and
 * writes by the calling member's name and converts stored text to the requested type. It falls
 * back to the given default when the row is missing or conversion fails. Writes go to
 * SettingsDbAccess, which formats and upserts the value.
 */
using System.Runtime.CompilerServices;
using Serilog;
using SqlSugar;
using WinApp.Common;
using WinApp.DBDataAccess;
using WinApp.Models;

namespace SettingsStore
{
    [Export]
    internal class SettingsDbAccess(DbContext db)
    {
        public virtual string GetSettingValue(string key)
        {
            return db.CopyNew().Queryable<SettingsModel>()
                .Where(c => c.SettingKey == key)
                .Select(c => c.SettingValue)
                .First();
        }

        public void SaveSetting(string key, object value)
        {
            try
            {
                // Updates first and inserts only when no row was updated, so each key keeps a
                // single row.
                string sql = @"
                    UPDATE [dbo].[Setting] SET [SettingValue] = @SettingValue WHERE [SettingKey] = @SettingKey;
                    IF @@ROWCOUNT = 0
                        INSERT INTO [dbo].[Setting]([SettingKey], [SettingValue]) VALUES (@SettingKey, @SettingValue);";
                var parameters = new SugarParameter[]
                {
                    new SugarParameter("@SettingKey", key),
                    new SugarParameter("@SettingValue", FormatValue(value))
                };
                db.CopyNew().Ado.ExecuteCommand(sql, parameters);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers never see a failed write.
                Log.Error($"SaveSetting key: {key}, value: {value}, {e.Message}");
            }
        }

        protected static string FormatValue(object value)
        {
            if (value is DateTime dateTime)
            {
                return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return value.ToString() ?? string.Empty;
        }
    }
}

namespace SettingsBridge
{
    [Export]
    internal class SettingsAccessor(SettingsStore.SettingsDbAccess store)
    {
        /// <summary>
        /// The compiler fills key with the calling member's name, so a getter of a property named
        /// Volume reads the row keyed "Volume".
        /// </summary>
        public T Get<T>(T configValue, [CallerMemberName] string key = "")
        {
            return GetOrDefault(key, configValue);
        }
        public T GetOrDefault<T>(string key, T configValue)
        {
            try
            {
                var value = store.GetSettingValue(key);
                if (value == null)
                {
                    return configValue;
                }
                // For T int, stored text "30" becomes 30; text that does not convert throws, and
                // the catch returns configValue.
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return configValue;
            }
        }

        public void Set(object configValue, [CallerMemberName] string key = "")
        {
            SaveSetting(key, configValue);
        }
        public virtual void SaveSetting(string key, object value)
        {
            store.SaveSetting(key, value);
        }
    }
}
