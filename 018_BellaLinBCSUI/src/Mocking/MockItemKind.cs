namespace BellaLin.BCS.UI.Mocking
{
    /// <summary>What a queued mock event item does.</summary>
    public enum MockItemKind { SetPlayerData, SetHandRecord, SaveBoardResult, DeleteBoardResult }
}
