namespace BellaLin.Bridgemate3.Client.Requests;

public class SystemUpdateRequest
{
    public enum SystemUpdateAction { Inquiry, GetResult, Check, Status, Download, Cancel }
    public enum SystemUpdateMethod { UpdateTransfer, Simple, BM3Sync, Foreground, Startup, Tcp, ReliableUdp }
}

public class WifiPowerRequest { public enum PowerMode { OFF, Off = OFF, ON, Client = ON, AcessPoint } }

public class SetNetworkConfigRequest { public enum AuthenticationType { Open, WPA2, WpaTkip } }

public class SoftResetRequest { public enum ResetType : byte { None } }

/// <summary>Names of the server variables.</summary>
public static class ServerVariableKey { public const string TestString = "TestString"; }
public static class ServerVariableValue { public const string SystemDebug_True = "True"; }
public enum ServerVariableKeys { FileLogLevel }
public enum ServerVariableValues { LogInfo, LogTrace }
