/*
 * Database kinds valued in groups of ten, e.g. 40 to 42 for the Sqlite entries; Server's 90 is
 * declared before Access 60.
 */
namespace WinApp.Common
{
    /// <summary>
    ///     数据类型
    /// </summary>
    public enum DbTypes
    {
        MySql = 10,
        SqlServer = 20,
        SqlServer2000 = 25,
        Oracle = 30,
        Sqlite = 40,
        WXSqliteRC = 41,
        WXSqlite = 42,
        Firebird = 50,
        Firebird_utf = 51,
        Server = 90,

        Access = 60,

        CbsHand = 70,

        CbsDisk = 71,
    }
}
