using BellaLin.Bridgemate3.DAOCommunicator;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Bws.Tests;

public class DaoTests
{
    [Fact]
    public void RepairWritesAnOpenableCopy()
    {
        using var file = new BwsFile();
        var copy = file.Path + ".repaired";
        try
        {
            Assert.True(new DAOCommunicator().RepairDatabase(file.Path, copy));
            using var connection = new SqliteConnection($"Data Source={copy};Pooling=False");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT GUID FROM Session";
            Assert.Equal(BwsFile.SessionGuid, command.ExecuteScalar());
        }
        finally { File.Delete(copy); }
    }

    [Fact]
    public void OnlyAnExistingPropertyIsWritten()
    {
        using var file = new BwsFile();
        var dao = new DAOCommunicator();
        var errorNumber = 0;
        Assert.True(dao.WriteDatabaseProperty(file.Path, "Owner", "club"));
        Assert.Equal("", dao.ReadDatabaseProperty(file.Path, "Owner", ref errorNumber));

        Assert.True(dao.WriteDatabaseProperty(file.Path, "ServerStatus", new byte[] { 1, 2 }));
        Assert.Equal(new byte[] { 1, 2 }, dao.ReadDatabaseProperty(file.Path, "ServerStatus", ref errorNumber));
    }
}
