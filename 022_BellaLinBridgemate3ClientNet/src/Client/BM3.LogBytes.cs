namespace BellaLin.Bridgemate3.Client;

public partial class BM3
{
    /// <summary>When set, the USB service writes every command it sends to the server, with the answer, to the BM3 byte log.</summary>
    public static bool LogBytes { get; set; }
}
