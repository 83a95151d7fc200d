/// <summary>
/// Holds one pair's result on one board as strings: section, pair, direction, board, result and an
/// unusual-score value.
/// </summary>
public class BoardPercentage
{
    private string _sectionNumber;
    private string _pairNumber;
    private string _direction;
    private string _board;
    private string _result;
    private string _unusualScore;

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
    public string board
    {
        get { return _board; }
        set { _board = value; }
    }
    public string result
    {
        get { return _result; }
        set { _result = value; }
    }
    public string unusualScore
    {
        get { return _unusualScore; }
        set { _unusualScore = value; }
    }

    public override string ToString()
    {
        // Prints the board, a dash, the pair number and direction, then the result. For board "5",
        // pair "3", direction "NS" and result "62.5" it gives "5-3NS: 62.5"; null parts print as
        // empty.
        return $"{board}-{pairNumber}{direction}: {result}";
    }
}
