namespace BellaLin.BCS.UI;

/// <summary>Field separator of the CSV reports.</summary>
public enum ReportCsvDelimiter { Comma, Semicolon, Tab }
