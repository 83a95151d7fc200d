// Stand-in for the DAO database engine (COM, Windows only) behind the embedded DAO interop of 020:
// the engine objects the DAOCommunicator calls, over the SQLite files that stand in for Access databases
// (see stubs/OleDb). User-defined database properties live in the table MSysDaoProperties.
// The _VtblGap methods are implemented implicitly: the runtime skips them in COM interfaces.
using System.Runtime.InteropServices;
using Microsoft.Data.Sqlite;

namespace Microsoft.Office.Interop.Access.Dao;

public interface _DAO { }
public interface _DynaCollection { }
public interface TableDefs { }
public interface Databases { }

[ComImport, Guid("00000100-0000-0010-8000-00AA006D2EA4"), CoClass(typeof(DBEngineClass))]
public interface DBEngine : _DBEngine { }

public class DBEngineClass : DBEngine, Workspaces, Workspace
{
    public void _VtblGap1_8() { }
    public void _VtblGap2_2() { }
    public void _VtblGap1_5() { }
    public void _VtblGap2_6() { }
    public Workspaces Workspaces => this;
    Workspace Workspaces.this[object item] => (int)item == 0 ? this : throw new ArgumentOutOfRangeException(nameof(item));
    Databases Workspace.Databases => throw new NotSupportedException();
    Database Workspace.CreateDatabase(string name, string connect, object option) => throw new NotSupportedException();

    /// <summary>Compacting writes a fresh copy of the source file to the destination.</summary>
    public void CompactDatabase(string SrcName, string DstName, object DstLocale = null, object Options = null, object SrcLocale = null)
    {
        using var db = DaoDatabase.Open(SrcName);
        db.Run("VACUUM INTO $p0", DstName);
    }

    public Database OpenDatabase(string Name, object Options = null, object ReadOnly = null, object Connect = null) => DaoDatabase.Open(Name);
}

internal sealed class DaoDatabase : Database, Properties, IDisposable
{
    private readonly SqliteConnection _connection;
    private DaoDatabase(SqliteConnection connection) => _connection = connection;

    public static DaoDatabase Open(string path)
    {
        if (!File.Exists(path)) throw new FileNotFoundException("Could not find file.", path);
        var db = new DaoDatabase(new SqliteConnection($"Data Source={path};Mode=ReadWrite;Pooling=False"));
        db._connection.Open();
        db.Run("SELECT count(*) FROM sqlite_master");
        return db;
    }

    internal object Run(string sql, params object[] values)
    {
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = sql;
        for (var i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
        return cmd.ExecuteScalar();
    }

    private List<string> Names()
    {
        if (Convert.ToInt64(Run("SELECT count(*) FROM sqlite_master WHERE name='MSysDaoProperties'")) == 0) return [];
        using var cmd = _connection.CreateCommand();
        cmd.CommandText = "SELECT Name FROM MSysDaoProperties ORDER BY rowid";
        using var reader = cmd.ExecuteReader();
        var names = new List<string>();
        while (reader.Read()) names.Add(reader.GetString(0));
        return names;
    }

    public void _VtblGap1_9() { }
    public void _VtblGap2_4() { }
    public void _VtblGap3_2() { }
    public void _VtblGap1_2() { }
    public void _VtblGap2_1() { }
    public Properties Properties => this;
    public TableDefs TableDefs => throw new NotSupportedException();
    public void Close() => _connection.Dispose();
    public void Dispose() => Close();
    public Property CreateProperty(object Name, object Type, object Value, object DDL = null) => new DaoProperty(this, (string)Name, Value);
    public short Count => (short)Names().Count;

    public void Append(object Object)
    {
        var p = (DaoProperty)Object;
        Run("CREATE TABLE IF NOT EXISTS MSysDaoProperties (Name TEXT PRIMARY KEY, Value)");
        Run("INSERT INTO MSysDaoProperties (Name, Value) VALUES ($p0, $p1)", p.Name, p.Pending);
    }

    public Property this[object Item] => new DaoProperty(this, Item is string name ? name : Names()[Convert.ToInt32(Item)], null);
}

internal sealed class DaoProperty(DaoDatabase db, string name, object pending) : Property
{
    internal object Pending => pending;
    public void _VtblGap1_1() { }
    public string Name { get => name; set => throw new NotSupportedException(); }
    public object Value
    {
        get => db.Run("SELECT Value FROM MSysDaoProperties WHERE Name=$p0", name);
        set => db.Run("UPDATE MSysDaoProperties SET Value=$p1 WHERE Name=$p0", name, value);
    }
}
