/*
 * Plain data holder for one board of a section: a section number, a board value and sixteen string
 * fields, one for each seat and suit. It has no logic; every property reads and writes its backing
 * field directly, and nothing is validated or converted. Lists of it travel in
 * SessionInitializerRequest.
 */
using System.Text.Json.Serialization;


public class handrecord
{
    /// <summary>
    /// The parameterless constructor leaves all eighteen fields null, so a serializer or caller
    /// must set each property it needs.
    /// </summary>
    public handrecord()
    {
    }

    /// <summary>
    /// Section and board are kept as strings, so values such as "1" and "01" stay distinct.
    /// </summary>
    private string _sectionNumber;
    private string _board;
    /// <summary>
    /// Sixteen fields follow in seat order north, east, south, west, each seat holding spades,
    /// hearts, diamonds and clubs; their text is stored unchanged.
    /// </summary>
    private string _northSpades;
    private string _northHearts;
    private string _northDiamonds;
    private string _northClubs;
    private string _eastSpades;
    private string _eastHearts;
    private string _eastDiamonds;
    private string _eastClubs;
    private string _southSpades;
    private string _southHearts;
    private string _southDiamonds;
    private string _southClubs;
    private string _westSpades;
    private string _westHearts;
    private string _westDiamonds;
    private string _westClubs;

    public string sectionNumber
    {
        get { return _sectionNumber; }
        set { _sectionNumber = value; }
    }
    public string board
    {
        get { return _board; }
        set { _board = value; }
    }
    /// <summary>
    /// Properties are declared in the order north, south, east, west, which differs from the field
    /// order above; only the property names tie each one to its field.
    /// </summary>
    public string northSpades
    {
        get { return _northSpades; }
        set { _northSpades = value; }
    }
    public string northHearts
    {
        get { return _northHearts; }
        set { _northHearts = value; }
    }
    public string northDiamonds
    {
        get { return _northDiamonds; }
        set { _northDiamonds = value; }
    }
    public string northClubs
    {
        get { return _northClubs; }
        set { _northClubs = value; }
    }
    public string southSpades
    {
        get { return _southSpades; }
        set { _southSpades = value; }
    }
    public string southHearts
    {
        get { return _southHearts; }
        set { _southHearts = value; }
    }
    public string southDiamonds
    {
        get { return _southDiamonds; }
        set { _southDiamonds = value; }
    }
    public string southClubs
    {
        get { return _southClubs; }
        set { _southClubs = value; }
    }
    public string eastSpades
    {
        get { return _eastSpades; }
        set { _eastSpades = value; }
    }
    public string eastHearts
    {
        get { return _eastHearts; }
        set { _eastHearts = value; }
    }
    public string eastDiamonds
    {
        get { return _eastDiamonds; }
        set { _eastDiamonds = value; }
    }
    public string eastClubs
    {
        get { return _eastClubs; }
        set { _eastClubs = value; }
    }
    public string westSpades
    {
        get { return _westSpades; }
        set { _westSpades = value; }
    }
    public string westHearts
    {
        get { return _westHearts; }
        set { _westHearts = value; }
    }
    public string westDiamonds
    {
        get { return _westDiamonds; }
        set { _westDiamonds = value; }
    }
    public string westClubs
    {
        get { return _westClubs; }
        set { _westClubs = value; }
    }
}
