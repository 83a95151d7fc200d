namespace BellaLin.BCS.UI;

/// <summary>Names of string resources that the code looks up through nameof.</summary>
internal static class Keys
{
    internal const string TdCall_ToolTip_Status = nameof(TdCall_ToolTip_Status), Bridgemates_Menu_CallTd = nameof(Bridgemates_Menu_CallTd);
}
