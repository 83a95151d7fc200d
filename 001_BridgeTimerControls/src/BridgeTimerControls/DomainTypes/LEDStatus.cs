namespace BridgeTimerControls.DomainTypes;

/// <summary>The state a status LED shows (remote-control host, remote-control client).</summary>
public enum LEDStatus { Off, Busy, Ready, Error }
