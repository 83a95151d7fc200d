/// <summary>
/// String record for one section in SessionInitializerRequest: number, letter, scoring group,
/// winners and scoring method id. Unlike movement and player, which derive a letter from the
/// number, this class stores the letter separately, and nothing here keeps the two in step.
/// </summary>
public class section
{
    private string _sectionNumber;
    private string _sectionLetter;
    private string _scoringGroup;
    private string _winners;
    private string _scoringMethodID;

    public string sectionNumber
    {
        get { return _sectionNumber; }
        set { _sectionNumber = value; }
    }
    public string sectionLetter
    {
        get { return _sectionLetter; }
        set { _sectionLetter = value; }
    }
    public string scoringGroup
    {
        get { return _scoringGroup; }
        set { _scoringGroup = value; }
    }
    public string winners
    {
        get { return _winners; }
        set { _winners = value; }
    }
    public string scoringMethodID
    {
        get { return _scoringMethodID; }
        set { _scoringMethodID = value; }
    }
}
