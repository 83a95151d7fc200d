using System;
using System.Collections.Generic;

namespace BellaLin.Bridgemate3.Infrastructure.ValueTypes;

/// <summary>What a scoring server (device, cloud or mock) reports about itself.</summary>
public class ServerInfo
{
    public enum BridgemateServerType
    {
        None = 0, Empty = None, Unknown, Invalid,
        Bridgemate3, Bm3 = Bridgemate3, BestBM3Server,
        Bridgemate2, BmTwo = Bridgemate2, BridgemateII = Bridgemate2,
        MockServer, Mock = MockServer, BcsApp, App = BcsApp, AppServer = BcsApp, BridgemateApp = BcsApp, BridgemateAppServer = BcsApp, Cloud = BcsApp, Internal, ServerCommunicator,
        Event, Fullsize, Viewer, AdminForUser, BmO,
        DatabasePresentationServer, Ftdi, PhysicalId, ScoringProgram, USB, Bm2 = Bridgemate2, Bridgemate2Server = Bridgemate2, Bridgemate3Server = Bridgemate3, BridgematePro = BcsApp
    }

    // The Bridgemate II base station stores the region as 1 = Europe, 2 = North America, 3 = Oceania, 4 = Israel.
    // The names of the channel table (USB1 .. Network) are those regions in the same order, so that each channel plus its region's correction fits in a byte.
    public enum Regions { NotSet = 0, None = NotSet, Unknown = NotSet, Null = NotSet, Europe = 1, NorthAmerica = 2, USA = NorthAmerica, Oceania = 3, AuNZ = Oceania, Israel = 4, Japan,
        USB1 = NotSet, LOLIN2 = Europe, NordicLan = NorthAmerica, NetworkLOLIN2 = Oceania, NetworkLOLIN = Israel, Network = Japan, NotApplicable, B }

    public const int BatteryLevelUnknown = -1;
    public const Regions DefaultRegion = Regions.Europe;
    public const int DefaultChannel = 1;

    public BridgemateServerType ServerType { get; set; }
    public int CommandVersion { get; set; }
    public Version NetVersion { get; set; }
    public Version HardwareVersion { get; set; }
    public Version ServerVersion { get; set; }
    public string Build { get; set; }
    public string SerialNumber { get; set; }
    public int Channel { get; set; } = DefaultChannel;
    public Regions Region { get; set; } = DefaultRegion;
    public Dictionary<string, string> FirmwareProperties { get; set; } = new Dictionary<string, string>();
    public bool ConnectionTimedOut { get; private init; }
    public bool ConnectionError { get; private init; }

    /// <summary>The server did not answer in time.</summary>
    public static ServerInfo TimeOut() => new ServerInfo { ConnectionTimedOut = true };

    /// <summary>The server answered with an error, or could not be reached.</summary>
    public static ServerInfo Error() => new ServerInfo { ConnectionError = true };
}
