/// <summary>
/// String record of one pairing in a movement: section, pair, table, round, the opposing pair and
/// the boards played. The constructor starts most fields as empty strings, and ToString turns the
/// numeric section into a letter to build a compact label.
/// </summary>
public class movement
{
    public movement()
    {
        round = string.Empty;
        pairNumber = string.Empty;
        boards = string.Empty;
        direction = string.Empty;
        opponentPairDirection = string.Empty;
        opponentPairNumber = string.Empty;
        pairDirection = string.Empty;
        round = string.Empty;
        table = string.Empty;
    }
    private string _sectionNumber;
    private string _pairNumber;
    private string _pairDirection;
    private string _round;
    private string _opponentPairNumber;
    private string _opponentPairDirection;
    private string _table;
    private string _direction;
    private string _boards;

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
    public string pairDirection
    {
        get { return _pairDirection; }
        set { _pairDirection = value; }
    }
    public string round
    {
        get { return _round; }
        set { _round = value; }
    }
    public string opponentPairNumber
    {
        get { return _opponentPairNumber; }
        set { _opponentPairNumber = value; }
    }
    public string opponentPairDirection
    {
        get { return _opponentPairDirection; }
        set { _opponentPairDirection = value; }
    }
    public string table
    {
        get { return _table; }
        set { _table = value; }
    }
    public string direction
    {
        get { return _direction; }
        set { _direction = value; }
    }
    public string boards
    {
        get { return _boards; }
        set { _boards = value; }
    }


    public override string ToString()
    {
        try
        {
            // The section letter is the number shifted onto 'A', so "1" gives 'A' and "3" gives
            // 'C'. With direction "NS", section "2", table "5", round "3", pair "4" "N", opponent
            // "7" "E" and boards "1-3", the result is "NS: B5-R3: 4N-7E (1-3)".
            return ($"{direction}: {(char)((int.Parse(this.sectionNumber) - 1) + 65)}{this.table}-R{this.round}: {this.pairNumber}{this.pairDirection}-{this.opponentPairNumber}{this.opponentPairDirection} ({this.boards})");
        }
        catch
        {
            // A null or non-numeric sectionNumber makes int.Parse throw, and the label falls back
            // to an empty string; the constructor leaves sectionNumber null, so this is what
            // ToString returns until it is set.
            return string.Empty;
        }
    }
}
