// Stand-in for SQL Server Compact (its engine cannot be had here): only the members this code calls, handing the work on to SQLite (Microsoft.Data.Sqlite).
namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        DeleteCorruptedRows,
        RecoverCorruptedRows,
        RecoverAllPossibleRows,
    }
}
