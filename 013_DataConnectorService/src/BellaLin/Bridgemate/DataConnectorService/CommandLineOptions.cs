/*
 * Declares the switches the service accepts. The nullable ones stay null when a switch is absent,
 * so startup can fall back to stored or configured values.
 */
using CommandLine;

namespace BellaLin.Bridgemate.DataConnectorService
{
    class CommandLineOptions
    {
        [Option('c', "console")]
        public bool ShowConsole { get; set; }
        [Option('i', "initiator", Default = "HKLM")]
        public string Initiator { get; set; }
        [Option("httpport")]
        public int? HttpPort { get; set; }
        [Option("httpbinding")]
        public string? HttpBinding { get; set; }
        [Option("clubid")]
        public string? ClubId { get; set; }
        [Option("licencekey")]
        public string? LicenceKey { get; set; }
    }
}
