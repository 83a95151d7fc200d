/*
 * Holds the section, table and group numbers for a Bridgemate, and formats them as readable text.
 */
namespace BellaLin.Bridgemate2.Client;

public struct BridgemateInServerDetails
{
    public int SectionNumber;
    public int TableNumber;
    public int GroupNumber;

    public override string ToString()
    {
        return $"Section {SectionNumber}, TableNumber {TableNumber}, Group {GroupNumber}";
    }
}
