using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator
{
    /// <summary>Sections with PlayerNumbers rows for rounds after the first, not only the starting seats.</summary>
    public IReadOnlySet<string> GetSectionLettersWithExplicitParticipations()
    {
        using var connection = GetConnection();
        var mapping = GetSectionEntityMapping(connection);
        return connection.Query<int>($"SELECT DISTINCT [{nameof(PlayerNumbers.Section)}] FROM [{nameof(PlayerNumbers)}] WHERE [{nameof(PlayerNumbers.Round)}] > 1")
            .Select(id => mapping.GetMappingBySectionId(id).Letter).Where(letter => letter != null).ToHashSet();
    }

    /// <summary>The table servers are the Bridgemate 3 servers: their settings per section letters.</summary>
    public Dictionary<string, Dictionary<string, string>> GetAllTableServerSettingsMapping() => GetBridgemate3SettingsDictionary();
}
