// Stand-in for System.Data.OleDb.OleDbDataReader: gives column values in the CLR types the Access engine gives.
using System.Collections;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbDataReader(SqliteDataReader inner) : DbDataReader
{
    public override object GetValue(int ordinal) => inner.IsDBNull(ordinal) ? DBNull.Value : AccessSql.ToAccessValue(inner.GetValue(ordinal), inner.GetDataTypeName(ordinal))!;
    public override Type GetFieldType(int ordinal) => AccessSql.AccessType(inner.GetDataTypeName(ordinal)) ?? (inner.GetFieldType(ordinal) == typeof(long) ? typeof(int) : inner.GetFieldType(ordinal));
    public override int GetValues(object[] values) { var n = Math.Min(values.Length, FieldCount); for (var i = 0; i < n; i++) values[i] = GetValue(i); return n; }
    public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal));
    public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal));
    public override long GetBytes(int ordinal, long dataOffset, byte[]? buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
    public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal));
    public override long GetChars(int ordinal, long dataOffset, char[]? buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
    public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
    public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal));
    public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal));
    public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal));
    public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal));
    public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
    public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal));
    public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal));
    public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal));
    public override string GetName(int ordinal) => inner.GetName(ordinal);
    public override int GetOrdinal(string name) => inner.GetOrdinal(name);
    public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal))!;
    public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
    public override int FieldCount => inner.FieldCount;
    public override object this[int ordinal] => GetValue(ordinal);
    public override object this[string name] => GetValue(GetOrdinal(name));
    public override int RecordsAffected => inner.RecordsAffected;
    public override bool HasRows => inner.HasRows;
    public override bool IsClosed => inner.IsClosed;
    public override bool NextResult() => inner.NextResult();
    public override bool Read() => inner.Read();
    public override int Depth => inner.Depth;
    public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    public override DataTable? GetSchemaTable() => inner.GetSchemaTable();
    protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
}
