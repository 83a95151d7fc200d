namespace BellaLin.BCS.UI.Controls;

/// <summary>How a PillBar selects: one pill at a time, or Explorer-style with Ctrl/Shift.</summary>
public enum PillSelectionMode { Single, Multiple }
