/// <summary>
/// String record of one player in a pair: section, pair, player number, direction, member number
/// and name. ToString builds a short label, and OnlinePlayer extends the class with separate first
/// and last names.
/// </summary>
public class player
{
    private string _sectionNumber;
    private string _pairNumber;
    private string _playerNumber;
    private string _direction;
    private string _memberNumber;
    private string _playerName;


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
    public string playerNumber
    {
        get { return _playerNumber; }
        set { _playerNumber = value; }
    }
    public string direction
    {
        get { return _direction; }
        set { _direction = value; }
    }
    public string memberNumber
    {
        get { return _memberNumber; }
        set { _memberNumber = value; }
    }
    public string playerName
    {
        get { return _playerName; }
        set { _playerName = value; }
    }


    public override string ToString()
    {
        try
        {
            // A null section counts as "1" and so prints as 'A'. Section "2", pair "7", direction
            // "NS" and member "123" give "B7NS: 123," followed by the name.
            return ($"{(char)((int.Parse(this.sectionNumber ?? "1")-1)+65)}{this.pairNumber}{this.direction}: {this.memberNumber},{this.playerName}");
        }
        catch
        {
            // Non-numeric section text makes int.Parse throw, which gives "?".
            return ("?");
        }
    }
}

/// <summary>
/// Adds first and last name without changing ToString, which still prints playerName.
/// </summary>
public class OnlinePlayer : player
{
    private string _firstName;
    private string _lastName;

    public string firstName
    {
        get { return _firstName; }
        set { _firstName = value; }
    }
        
    public string lastName
    {
        get { return _lastName; }
        set { _lastName = value; }
    }
}
