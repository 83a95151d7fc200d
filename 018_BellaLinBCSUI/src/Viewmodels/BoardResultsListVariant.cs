namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>How the board results overview groups its list.</summary>
public enum BoardResultsListVariant { PerTable, PerPair, PerBoard }
