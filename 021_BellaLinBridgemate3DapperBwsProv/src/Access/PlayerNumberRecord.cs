namespace BellaLin.Bridgemate3.DapperBwsProvider.Access;

/// <summary>A row of the PlayerNumbers table: who sits in a seat of a table.</summary>
internal class PlayerNumberRecord
{
    public const string TableName = "PlayerNumbers";
    public int Section { get; set; }
    public int Table { get; set; }
    public string Direction { get; set; }
    public string Name { get; set; }
    public bool Updated { get; set; }
    public bool Processed { get; set; }
}
