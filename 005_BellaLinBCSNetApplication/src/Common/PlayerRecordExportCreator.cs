/*
 * Turns player records into delimited text lines, one per player, in first name, last name, player
 * number order. The mode flags pick an optional header row, the separator and whether each field
 * is quoted, all applied in CreateExportLine.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;

using BellaLin.Framework.Net5.Extensions;

using System.Text;
namespace BellaLin.BCS.Net.Application.Common;

public static class PlayerRecordExportCreator
{
    public static List<string> CreateExportData(
        List<PlayerModel> players,
        PlayerExportMode exportMode)
    {
        var exportData = new List<string>();

        // The header row gets the same separator and quoting as the data rows.
        if (exportMode.HasFlag(PlayerExportMode.PlayerLastInfo))
            exportData.Add(CreateExportLine("FirstName", "LastName", "PlayersID", exportMode));

        foreach (var player in players)
            exportData.Add(CreateExportLine(player.FirstName, player.LastName, player.PlayerNumberId, exportMode));

        return exportData;
    }

    private static string CreateExportLine(
       string firstField,
       string secondField,
       string thirdField,
       PlayerExportMode exportMode)
    {
        var newLine = new StringBuilder();

        // Csv wins when both Csv and Tsv are set; with neither, this throws, though an empty
        // player list without the header flag never reaches here.
        var separator = exportMode.HasFlag(PlayerExportMode.Csv) ? ";" :
                        exportMode.HasFlag(PlayerExportMode.Tsv) ? "\t" :
                        throw new ArgumentOutOfRangeException(nameof(exportMode));

        string[] fields = [firstField, secondField, thirdField];
        for (int j = 0; j <= 2; j++)
        {
            // Fields are trimmed before quoting, so surrounding spaces never land inside the
            // quotes.
            var field = fields[j].Trim();
            if (exportMode.HasFlag(PlayerExportMode.ArmourColums))
                field = field.EmbedInDoubleQuotes();
            // The separator follows only the first two fields, so Csv gives Ann;Lee;123 with no
            // trailing separator.
            newLine.Append(field + (j == 2 ? "" : separator));
        }

        return newLine.ToString();
    }
}
