using System.Data.OleDb;

namespace BellaLin.Bridgemate3.DapperGeneralSupport;

/// <summary>A database field and the name of the property (Dapper parameter) that carries its value.</summary>
public class DbFieldsInformation(string dbColumnName, string parameterName)
{
    public string PropertyName { get; } = parameterName;
    public string DatabaseFieldName { get; } = dbColumnName;
}

public static class DapperGeneralSupportModule
{
    /// <summary>An unopened connection to an Access database file; Dapper opens and closes it per call.</summary>
    public static OleDbConnection GetConnection(string dbFullPath) =>
        new($"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={dbFullPath};Persist Security Info=False");

    /// <summary>Update of the value fields of the row picked by the key fields; ?name? markers keep the parameters in text order for the positional provider.</summary>
    public static string UpdateQueryString(string tableName, IEnumerable<DbFieldsInformation> keyFields, IEnumerable<DbFieldsInformation> valueFields) =>
        $"UPDATE [{tableName}] SET {string.Join(", ", valueFields.Select(Assignment))}{WhereClause(keyFields)}";

    public static string DeleteQueryString(string tableName, IEnumerable<DbFieldsInformation> keyFields) =>
        $"DELETE FROM [{tableName}]{WhereClause(keyFields)}";

    private static string Assignment(DbFieldsInformation f) => $"[{f.DatabaseFieldName}]=?{f.PropertyName}?";
    private static string WhereClause(IEnumerable<DbFieldsInformation> keyFields) => " WHERE " + string.Join(" AND ", keyFields.Select(Assignment));
}
