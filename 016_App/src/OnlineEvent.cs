/// <summary>
/// Mutable data record for one online event. The guid, name and start time are strings, event type,
/// status and processing fee are ints, and the credit balance is a long. No field is checked or
/// converted, and the parameterless constructor leaves the strings null and the numbers zero.
/// </summary>
public class OnlineEvent
{
    private string _guid;
    private string _name;
    private string _startTime;
    private int _eventType;
    private int _status;
    private int _processingFee;
    private long _creditBalance;

    public string Guid
    {
        get { return _guid; }
        set { _guid = value; }
    }
    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public string StartTime
    {
        get { return _startTime; }
        set { _startTime = value; }
    }
    public int EventType
    {
        get { return _eventType; }
        set { _eventType = value; }
    }
    public int Status
    {
        get { return _status; }
        set { _status = value;}
    }
    public long CreditBalance
    {
        get { return _creditBalance; }
        set { _creditBalance = value; }
    }
    public int ProcessingFee
    {
        get { return _processingFee; }
        set { _processingFee = value; }
    }


    public OnlineEvent()
    {
    }
}
