using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.DapperGeneralSupport;

/// <summary>
/// Reads players from a text file in the forms the player export writes: delimited by tab, semicolon or comma, fields
/// optionally in double quotes, an optional header line; the player number first, then the full name or the first and
/// the last name.
/// </summary>
public class ExternalPlayerDataMultiCsvFormatsCommunicator(Func<string> getFilePath) : IExternalPlayerDataCommunication
{
    public List<string> ImportErrors { get; } = [];

    public PlayerModel GetPlayer(int playerNumber) => GetPlayers().FirstOrDefault(player => player.PlayerNumberId == playerNumber.ToString());

    public List<PlayerModel> GetPlayers()
    {
        ImportErrors.Clear();
        var players = new List<PlayerModel>();
        string[] lines = File.ReadAllLines(getFilePath());
        for (int i = 0; i < lines.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(lines[i]))
            {
                continue;
            }
            char delimiter = lines[i].Contains('\t') ? '\t' : lines[i].Contains(';') ? ';' : ',';
            string[] fields = lines[i].Split(delimiter).Select(field => field.Trim().Trim('"').Trim()).ToArray();
            if (!int.TryParse(fields[0], out int number) || number <= 0 || fields.Length < 2)
            {
                // The first line may name the columns.
                if (i > 0)
                {
                    ImportErrors.Add($"{i + 1}: {lines[i]}");
                }
                continue;
            }
            var player = new PlayerModel(number.ToString(), B3I_Source.External);
            if (fields.Length > 2)
            {
                player.FirstName = fields[1];
                player.LastName = fields[2];
            }
            else
            {
                player.AssignFirstAndLastNames(fields[1]);
            }
            players.Add(player);
        }
        return players;
    }
}
