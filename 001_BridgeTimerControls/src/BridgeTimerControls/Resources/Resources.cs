namespace BridgeTimerControls.Resources;

/// <summary>The timer's texts.</summary>
public static class Resources
{
    public static string Title => "Bridge Timer";
}
