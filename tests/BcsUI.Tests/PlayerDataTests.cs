using BellaLin.Bridgemate3.DapperGeneralSupport;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void ExternalPlayersAreReadFromATextFileWithAHeaderAndTheLinesItCannotTakeAreImportErrors()
    {
        string file = Path.Combine(Directory.CreateTempSubdirectory("bcs-players").FullName, "players.csv");
        File.WriteAllLines(file, ["\"Number\";\"First name\";\"Last name\"", "\"12\";\"Ann\";\"van Dijk\"", "", "x;Bob;Smith", "7\tCarl Jones"]);

        IExternalPlayerDataCommunication reader = new ExternalPlayerDataMultiCsvFormatsCommunicator(() => file);
        var players = reader.GetPlayers();

        Assert.Equal(["12 Ann van Dijk", "7 Carl Jones"], players.Select(p => $"{p.PlayerNumberId} {p.FirstName} {p.LastName}"));
        Assert.Equal(["4: x;Bob;Smith"], reader.ImportErrors);
        Directory.Delete(Path.GetDirectoryName(file)!, true);
    }
}
