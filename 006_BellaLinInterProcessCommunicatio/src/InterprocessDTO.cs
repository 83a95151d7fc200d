/*
 * A command code and optional text payload, sent as one JSON line.
 */
namespace BellaLin.InterProcessCommunicationLibrary;

public class InterprocessDTO
{
    public InterProcessCommands Command { get; set; }
    public string? Payload { get; set; }
    public override string ToString()
    {
        return $"{Command}: '{Payload}'";
    }
}
