/*
 * Section number and round duration that RegisterOnlineEventAsync copies into each request
 * section.
 */
namespace BellaLin.BCS.App.Results;

public struct OnlineEventSectionData
{
    public int SectionNumber;
    public int RoundDuration;

    public OnlineEventSectionData(int sectionNumber, int roundDuration)
    {
        SectionNumber = sectionNumber;
        RoundDuration = roundDuration;
    }
}
