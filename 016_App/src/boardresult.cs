/*
 * String record of one result on one board: section, pair, direction, round, contract, tricks,
 * declarer, lead card, score and the side that played. Besides plain properties it offers a
 * shallow Clone and GetInvertedClone, which builds the matching row for the opposing pair by
 * negating the score and swapping directions. Lists of it are sent in BoardResultsUpdaterRequest.
 */
using System.Linq.Expressions;
using System.Text.Json.Serialization;

public class boardresult
{
    public boardresult()
    {
    }

    private string _scoreId;
    private string _sectionNumber;
    private string _pairNumber;
    private string _direction;
    private string _board;
    private string _round;
    private string _contractLevel;
    private string _contractTrump;
    private string _contractDoubleRedouble;
    private string _tricks;
    private string _declarer;
    private string _leadcard;
    private string _score;
    private string _directionPlayed;
    private string _result;
    private string _unusualScore;

    public string scoreId
    {
        get { return _scoreId; }
        set { _scoreId = value; }
    }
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
    public string round
    {
        get { return _round; }
        set { _round = value; }
    }
    public string contractLevel
    {
        get { return _contractLevel; }
        set { _contractLevel = value; }
    }
    public string contractTrump
    {
        get { return _contractTrump; }
        set { _contractTrump = value; }
    }
    public string contractDoubleRedouble
    {
        get { return _contractDoubleRedouble; }
        set { _contractDoubleRedouble = value; }
    }
    public string tricks
    {
        get { return _tricks; }
        set { _tricks = value; }
    }
    public string declarer
    {
        get { return _declarer; }
        set { _declarer = value; }
    }
    public string leadcard
    {
        get { return _leadcard; }
        set { _leadcard = value; }
    }
    public string score
    {
        get { return _score; }
        set { _score = value; }
    }
    public string directionPlayed
    {
        get { return _directionPlayed; }
        set { _directionPlayed = value; }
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

    /// <summary>
    /// MemberwiseClone copies all sixteen string references. Strings are immutable, so later
    /// property changes on the copy do not affect the original.
    /// </summary>
    public boardresult Clone()
    {
        return (boardresult)this.MemberwiseClone();
    }

    /// <summary>
    /// Builds the opposing pair's view of the same result from a MemberwiseClone, so every other
    /// field, including scoreId, round and board, carries over unchanged.
    /// </summary>
    public boardresult GetInvertedClone(int opponentPairNumber)
    {
        boardresult clone = (boardresult)this.MemberwiseClone();

        clone.pairNumber = opponentPairNumber.ToString();

        // Flips the sign as text: "420" becomes "-420" and "-50" becomes "50". Null, empty or
        // blank scores stay as they are.
        if (!string.IsNullOrWhiteSpace(clone.score))
        {
            if (clone.score.StartsWith("-"))
            {
                clone.score = clone.score.Substring(1);
            }
            else
            {
                clone.score = "-" + clone.score;
            }
        }

        // alternate direction
        if (clone.direction == "NS")
        {
            clone.direction = "EW";
        }
        else if (clone.direction == "EW")
        {
            clone.direction = "NS";
        }
        else
        {
            // Any direction other than NS or EW, including null, becomes "-".
            clone.direction = "-";
        }

        // directionPlayed is swapped as well: NS becomes EW, and any other value, even null,
        // becomes NS.
        if (clone.directionPlayed == "NS")
        {
            clone.directionPlayed = "EW";
        }
        else
        {
            clone.directionPlayed = "NS";
        }

        return clone;
    }
    public override string ToString()
    {
        // Example: section "1", round "2", board "5", pair "3", direction "NS", score "420" and
        // directionPlayed "NS" give "S1R2B5: P3NS: 420 by NS".
        return $"S{sectionNumber}R{round}B{board}: P{pairNumber}{direction}: {score} by {directionPlayed}";
    }
}
