/// <summary>
/// String record of one pair's ranking in a section: section, pair, direction, rank and result.
/// Each value is stored exactly as set, with no parsing, and all start null. Lists of it are sent
/// in SessionRankingsUpdaterRequest.
/// </summary>
public class ranking
{
    private string _sectionNumber;
    private string _pairNumber;
    private string _direction;
    private string _rankNumber;
    private string _result;

    public string sectionNumber
    {
        get { return _sectionNumber; }
        set { _sectionNumber = value; }
    }
    public string pairNumber
    {
        get { return _pairNumber; }
        set { _pairNumber = value; }
    }
    public string direction
    {
        get { return _direction; }
        set { _direction = value; }
    }
        public string rankNumber
    {
        get { return _rankNumber; }
        set { _rankNumber = value; }
    }
    public string result
    {
        get { return _result; }
        set { _result = value; }
    }
}
