using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;

// Members the .bws provider (021) reads and writes.
public partial class RoundDTO
{
    /// <summary>The round of another table that plays the same boards at the same time (board sharing).</summary>
    public string MatesTableSectionLetters { get; set; }
    public int MatesTableTableNumber { get; set; }
    public int MatesTableRoundNumber { get; set; }
}

public partial class Bridgemate3SettingsDTO
{
    public Bm3PlayerNumberMandatoryOption BM3PlayerNumberMandatory { get; set; }
    public Bm3SessionSummaryOption BM3SessionSummary { get; set; }
    public Bm3ViewHandrecordOption BM3ViewHandrecord { get; set; }
    public Bm3EnterHandrecordOption BM3EnterHandrecord { get; set; }
}
