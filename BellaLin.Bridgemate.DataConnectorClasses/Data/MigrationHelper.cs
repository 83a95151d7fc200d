using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace BellaLin.Bridgemate.DataConnectorClasses.Data;

public static class MigrationHelper
{
    public static void PrepareMigrateDataContext(SqliteConnection connection)
    {
        connection.Open();
    }

    /// <summary>
    /// A database made for <paramref name="currentModel"/> before migrations were used has the tables but no
    /// migration history; record the initial migration as applied so that Migrate does not create them again.
    /// </summary>
    public static void EnsureMigrationBaseline(SqliteConnection connection, string currentModel, string initialDataMigrationVersion, string efCoreVersion)
    {
        if (!TableExists(connection, "DataItems") || TableExists(connection, "__EFMigrationsHistory"))
        {
            return;
        }
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = "CREATE TABLE \"__EFMigrationsHistory\" (\"MigrationId\" TEXT NOT NULL PRIMARY KEY, \"ProductVersion\" TEXT NOT NULL); " +
                              "INSERT INTO \"__EFMigrationsHistory\" VALUES ($id, $version);";
        command.Parameters.AddWithValue("$id", initialDataMigrationVersion);
        command.Parameters.AddWithValue("$version", efCoreVersion);
        command.ExecuteNonQuery();
    }

    public static void Migrate(DbContext dataContext)
    {
        dataContext.Database.Migrate();
    }

    private static bool TableExists(SqliteConnection connection, string table)
    {
        using SqliteCommand command = connection.CreateCommand();
        command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
        command.Parameters.AddWithValue("$name", table);
        return (long)command.ExecuteScalar()! > 0;
    }
}
