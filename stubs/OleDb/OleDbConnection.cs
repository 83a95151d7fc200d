// Stand-in for System.Data.OleDb (Access/Jet provider): the members the .bws code calls, over a SQLite file.
// The connection string's "Data Source" names the file; Access SQL is rewritten for SQLite by AccessSql.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbConnection : DbConnection
{
    internal readonly SqliteConnection Inner = new();
    private string _connectionString = "";

    public OleDbConnection(string connectionString) => ConnectionString = connectionString;

    public override string ConnectionString
    {
        get => _connectionString;
        set
        {
            _connectionString = value;
            var b = new DbConnectionStringBuilder { ConnectionString = value };
            Inner.ConnectionString = new SqliteConnectionStringBuilder { DataSource = (string)b["Data Source"], Pooling = false }.ToString();
        }
    }
    public override string DataSource => Inner.DataSource;
    public override string Database => "";
    public override string ServerVersion => Inner.ServerVersion;
    public override ConnectionState State => Inner.State;
    public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
    public override void Close() => Inner.Close();
    public override void Open()
    {
        if (!File.Exists(DataSource)) throw new OleDbException($"Could not find file '{DataSource}'.", null);
        // Like the Access engine, refuse a file that is not a database (SQLite reads the header only on first use).
        if (new FileInfo(DataSource).Length == 0) throw new OleDbException($"Unrecognized database format '{DataSource}'.", null);
        try
        {
            Inner.Open();
            using var check = Inner.CreateCommand();
            check.CommandText = "SELECT count(*) FROM sqlite_master";
            check.ExecuteScalar();
        }
        catch (SqliteException e) { Inner.Close(); throw new OleDbException(e.Message, e); }
    }
    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
    protected override DbCommand CreateDbCommand() => new OleDbCommand(this);
    protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }

    public override DataTable GetSchema(string collectionName) => GetSchema(collectionName, []);

    /// <summary>Tables: TABLE_NAME; Columns: TABLE_NAME, COLUMN_NAME; Indexes: INDEX_NAME, TABLE_NAME (restrictions [2] index, [4] table).</summary>
    public override DataTable GetSchema(string collectionName, string?[] restrictionValues)
    {
        var sql = collectionName switch
        {
            OleDbMetaDataCollectionNames.Tables => "SELECT name AS TABLE_NAME FROM sqlite_master WHERE type='table'",
            OleDbMetaDataCollectionNames.Columns => "SELECT m.name AS TABLE_NAME, c.name AS COLUMN_NAME FROM sqlite_master m, pragma_table_info(m.name) c WHERE m.type='table'",
            OleDbMetaDataCollectionNames.Indexes => "SELECT m.name AS INDEX_NAME, m.tbl_name AS TABLE_NAME FROM sqlite_master m WHERE m.type='index'"
                + " AND ($i IS NULL OR m.name=$i) AND ($t IS NULL OR m.tbl_name=$t)",
            _ => throw new ArgumentException(collectionName)
        };
        using var cmd = Inner.CreateCommand();
        cmd.CommandText = sql;
        if (collectionName == OleDbMetaDataCollectionNames.Indexes)
        {
            cmd.Parameters.AddWithValue("$i", (object?)restrictionValues.ElementAtOrDefault(2) ?? DBNull.Value);
            cmd.Parameters.AddWithValue("$t", (object?)restrictionValues.ElementAtOrDefault(4) ?? DBNull.Value);
        }
        var table = new DataTable(collectionName);
        using var reader = cmd.ExecuteReader();
        table.Load(reader);
        return table;
    }
}

public static class OleDbMetaDataCollectionNames
{
    public const string Tables = "Tables";
    public const string Columns = "Columns";
    public const string Indexes = "Indexes";
}

public sealed class OleDbException(string message, Exception? inner) : DbException(message, inner);
