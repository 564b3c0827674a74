using System.Data;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using NORVANOR.Plugins.Sqlite.Tools;

namespace NORVANOR.Sqlitex {
    public class WxSqlite {
        private SqliteConnection? sqliteConnection;

        public enum Cipher { WXSqliteRC = 41, WXSqlite = 42 }

        public bool IsOpen => sqliteConnection != null && sqliteConnection.State == ConnectionState.Open;

        public WxSqlite(Cipher cipher, string conn, string password) {
            // Any other cipher value leaves the connection null, so IsOpen is false.
            switch (cipher) {
                case Cipher.WXSqliteRC:
                    ConnectionRC4(conn, password);
                    break;
                case Cipher.WXSqlite:
                    ConnectionChaCha(conn, password);
                    break;
            }
        }

        public void ConnectionRC4(string connString, string password) {
            try {
                SQLite3Provider_dynamic_cdecl.Setup("sqlite3mc", new NativeLibraryAdapter("sqlite3mc"));

                raw.SetProvider(new SQLite3Provider_dynamic_cdecl());
                // The provider must be registered before the connection opens, because Open uses
                // whatever provider is set.
                raw.FreezeProvider(true);

                sqliteConnection = new SqliteConnection(connString);
                sqliteConnection.Open();

                var db = sqliteConnection.Handle;
                var errmsg = string.Empty;
                // Single quotes in the password are doubled so it stays inside the SQL literal,
                // e.g. it's becomes 'it''s'. The final count query reads the schema, so a wrong
                // key shows up as an error message here.
                string[] parameters = ["PRAGMA cipher = 'rc4';", "PRAGMA key = '" + password?.Replace("'", "''") + "';", "SELECT COUNT(*) FROM sqlite_master;"];

                foreach (var command in parameters) {
                    raw.sqlite3_exec(db, command, out errmsg);

                    // Errors go only to the log; the loop still runs the remaining commands.
                    if (!string.IsNullOrEmpty(errmsg)) {
                        Log.Information("Connection Error: " + errmsg);
                    }
                }
            }
            catch (Exception ex) {
                Log.Error($"Connection Exception:{ex}  {ex.StackTrace}");
            }
        }

        public void ConnectionChaCha(string connString, string password) {
            try {
                SQLite3Provider_dynamic_cdecl.Setup("sqlite3mc", new NativeLibraryAdapter("sqlite3mc"));

                raw.SetProvider(new SQLite3Provider_dynamic_cdecl());
                raw.FreezeProvider(true);

                sqliteConnection = new SqliteConnection(connString);
                sqliteConnection.Open();

                var db = sqliteConnection.Handle;
                var errmsg = string.Empty;
                string[] parameters = ["PRAGMA cipher = 'ChaCha20 - Poly1305';", "PRAGMA key = '" + password?.Replace("'", "''") + "';", "SELECT COUNT(*) FROM sqlite_master;"];

                foreach (var command in parameters) {
                    // Unlike the RC4 routine, error messages here are discarded.
                    raw.sqlite3_exec(db, command, out errmsg);
                }
            }
            catch (Exception ex) {
                Log.Error("Connection Exception: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Column names are lowercased; when two columns share a name, only the first one is kept.
        /// </summary>
        public List<Dictionary<string, object>> Exec(string sql) {
            var result = new List<Dictionary<string, object>>();

            // Needs an opened connection; with none the call throws.
            var sqliteCommand = sqliteConnection.CreateCommand();
            sqliteCommand.CommandText = sql;
            var reader = sqliteCommand.ExecuteReader();

            if (reader != null) {
                while (reader.Read()) {
                    var row = new Dictionary<string, object>();
                    for (var i = 0; i < reader.FieldCount; i++) {
                        // GetValue boxes each column, giving DBNull.Value for SQL NULL.
                        row.TryAdd(reader.GetName(i).ToLower(), reader.GetValue(i));
                    }
                    result.Add(row);
                }
            }

            return result;
        }
    }
}
