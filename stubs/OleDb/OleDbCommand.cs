// Stand-in for System.Data.OleDb.OleDbCommand: runs Access SQL on the SQLite file behind OleDbConnection.
// Like the Access engine it binds parameters by position (@name and ? markers in order), not by name.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbCommand(OleDbConnection connection) : DbCommand
{
    private readonly SqliteCommand _inner = connection.Inner.CreateCommand();
    private OleDbConnection _connection = connection;

    public override string CommandText { get; set; } = "";
    public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection? DbConnection { get => _connection; set => _connection = (OleDbConnection)value!; }
    protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
    protected override DbTransaction? DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (SqliteTransaction?)value; }
    public override void Cancel() => _inner.Cancel();
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() => _inner.CreateParameter();

    public override int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());
    public override object? ExecuteScalar() => Run(c => AccessSql.ToAccessValue(c.ExecuteScalar(), null));
    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(c => new OleDbDataReader(c.ExecuteReader(behavior)));

    private T Run<T>(Func<SqliteCommand, T> execute)
    {
        var given = _inner.Parameters.Cast<SqliteParameter>().ToList();
        try
        {
            _inner.Parameters.Clear();
            _inner.CommandText = AccessSql.Rewrite(CommandText, given, _inner.Parameters);
            return execute(_inner);
        }
        catch (SqliteException e) { throw new OleDbException($"{e.Message} ({_inner.CommandText})", e); }
        finally
        {
            _inner.Parameters.Clear();
            given.ForEach(p => _inner.Parameters.Add(p));
        }
    }
}

/// <summary>The Access SQL forms the .bws code uses, turned into SQLite forms.</summary>
internal static class AccessSql
{
    private static readonly Regex Token = new(@"'(?:[^']|'')*'|\[[^\]]*\]|#[^#\r\n]+#|@\w+|\?|\bDELETE\s+\*\s+FROM\b|(?<=[\s,(.])(?<!(?:CREATE|ALTER|DROP)\s+)(?-i:Table)\b(?!\s*\()|\bAUTOINCREMENT\s+PRIMARY\s+KEY\b|\bWITH\s+IGNORE\s+NULL\b",
        RegexOptions.IgnoreCase);
    private static readonly Regex QualifiedSet = new(@"(?<=\bSET\s+|,\s*)\[?\w+\]?\.(?=\[?\w+\]?\s*=)", RegexOptions.IgnoreCase);
    private static readonly Regex UpdateAlias = new(@"^\s*UPDATE\s+(\[?\w+\]?)\s+(?!SET\b)(\w+)\s+SET\b", RegexOptions.IgnoreCase);
    private static readonly Regex AddNotNull = new(@"^(\s*ALTER\s+TABLE\s.+\sADD\s+COLUMN\s.+\bNOT\s+NULL)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    public static string Rewrite(string sql, List<SqliteParameter> given, SqliteParameterCollection target)
    {
        var alias = UpdateAlias.Match(sql);
        if (alias.Success)
        {
            sql = UpdateAlias.Replace(sql, "UPDATE $1 SET");
            sql = Regex.Replace(sql, $@"\b{alias.Groups[2].Value}\.", $"{alias.Groups[1].Value}.");
        }
        if (Regex.IsMatch(sql, @"^\s*UPDATE\b", RegexOptions.IgnoreCase)) sql = QualifiedSet.Replace(sql, "");
        sql = AddNotNull.Replace(sql, m => m.Groups[1].Value + " DEFAULT 0");
        var position = 0;
        var result = Token.Replace(sql, m =>
        {
            var t = m.Value;
            if (t.Equals("'True'", StringComparison.OrdinalIgnoreCase) || t.Equals("'False'", StringComparison.OrdinalIgnoreCase))
                return t.Length == 6 ? "1" : "0"; // Access reads the text True/False as a Yes/No value
            if (t[0] is '\'' or '[') return t;
            if (t[0] == '#') return "'" + DateTime.Parse(t.Trim('#')).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            if (t[0] is '@' or '?')
            {
                if (position >= given.Count) throw new OleDbException("No value given for one or more required parameters.", null);
                target.AddWithValue("@p" + position, given[position].Value ?? DBNull.Value);
                return "@p" + position++;
            }
            if (t.StartsWith("DELETE", StringComparison.OrdinalIgnoreCase)) return "DELETE FROM";
            if (t.StartsWith("AUTO", StringComparison.OrdinalIgnoreCase)) return "INTEGER PRIMARY KEY AUTOINCREMENT";
            if (t.StartsWith("WITH", StringComparison.OrdinalIgnoreCase)) return "";
            return "[Table]";
        });
        return result;
    }

    /// <summary>Values as the Access engine gives them: Yes/No as bool, Short as short, Long as int, Date as DateTime.</summary>
    public static object? ToAccessValue(object? value, string? declaredType) => (value, AccessType(declaredType)) switch
    {
        (long l, Type t) when t == typeof(bool) => l != 0,
        (long l, Type t) when t == typeof(short) => (short)l,
        (string s, Type t) when t == typeof(DateTime) => DateTime.Parse(s),
        (long l, _) when l is >= int.MinValue and <= int.MaxValue => (int)l,
        _ => value
    };

    public static Type? AccessType(string? declaredType) => declaredType?.ToLowerInvariant() switch
    {
        "bit" or "yesno" or "boolean" => typeof(bool),
        "smallint" or "short" or "byte" => typeof(short),
        "integer" or "int" or "long" or "counter" => typeof(int),
        "datetime" or "date" => typeof(DateTime),
        "text" or "varchar" or "memo" or "char" => typeof(string),
        "double" or "float" => typeof(double),
        _ => null
    };
}
