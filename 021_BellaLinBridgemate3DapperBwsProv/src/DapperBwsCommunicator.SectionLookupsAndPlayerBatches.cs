using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using System.Data.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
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

    /// <summary>The round data of the tables of the given sections; with useCache from the cached round table.</summary>
    private IEnumerable<RoundData> GetSectionTablesRoundData(DbConnection connection, List<int> sectionIds, bool useCache) =>
        useCache ? (_seatings ??= GetRecords<RoundData>(connection)).Where(s => sectionIds.Contains(s.Section))
            : sectionIds.SelectMany(id => GetSeatingsForSection(connection, id));

    private List<(SetPlayerDataEventQueueItem request, PlayerWriteResult result)> HandlePlayerEventQueueItemsOneByOne(IReadOnlyList<SetPlayerDataEventQueueItem> items) =>
        items.Select(item => (item, HandlePlayerEventQueueItem(item))).ToList();
}
