using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using Dapper;

namespace BellaLin.Bridgemate3.DapperGeneralSupport;

public interface IExternalPlayerDataCommunication
{
    PlayerModel GetPlayer(int playerNumber);
    List<PlayerModel> GetPlayers();
    /// <summary>The lines that the last read could not take, with the reason.</summary>
    List<string> ImportErrors { get; }
}

/// <summary>Reads players from an external player database (.mdb): its PlayerNames table of ID and Name.</summary>
public class ExternalPlayerDataBaseCommunicator(Func<string> getFilePath) : IExternalPlayerDataCommunication
{
    private const string Query = "SELECT ID, Name FROM PlayerNames";

    /// <summary>A database row is typed, so a read leaves no line behind.</summary>
    public List<string> ImportErrors { get; } = [];

    public PlayerModel GetPlayer(int playerNumber) => Read(Query + " WHERE ID=@playerNumber", new { playerNumber }).FirstOrDefault();

    public List<PlayerModel> GetPlayers() => Read(Query + " ORDER BY ID", null);

    private List<PlayerModel> Read(string sql, object? parameters)
    {
        using var connection = DapperGeneralSupportModule.GetConnection(getFilePath());
        return connection.Query<(int Id, string Name)>(sql, parameters).Select(row =>
        {
            var player = new PlayerModel(row.Id.ToString(), B3I_Source.External);
            player.AssignFirstAndLastNames(row.Name ?? "");
            return player;
        }).ToList();
    }
}
