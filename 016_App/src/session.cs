/// <summary>
/// Minimal record of a session's internalid and name, both auto-properties that start null.
/// </summary>
public class session
{
    public string internalid { get; set; }
    public string name { get; set; }
}
