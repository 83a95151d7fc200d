/// <summary>
/// String record of one entry in TdCallRequest: section, round, table and time. Each is initialized
/// to an empty string, so reads return empty rather than null until a value is set.
/// </summary>
public class tdcall
{
    private string _sectionNumber = "";
    private string _round = "";
    private string _table = "";
    private string _time = "";

    public string sectionNumber
    {
        get { return _sectionNumber; }
        set { _sectionNumber = value; }
    }
    public string round
    {
        get { return _round; }
        set { _round = value; }
    }
    public string table
    {
        get { return _table; }
        set { _table = value; }
    }
    public string time
    {
        get { return _time; }
        set { _time = value; }
    }
}
