/// <summary>
/// Plain string record for one board of a section. For each of north, east, south and west it holds
/// values named notrump, spades, hearts, diamonds and clubs, plus an hcp value. No value is parsed
/// or checked; every property reads and writes its backing field directly, and all twenty-six
/// fields start null. Lists of it are sent in SessionInitializerRequest.
/// </summary>
public class boardanalysis
{
    /// <summary>
    /// Section and board identify the row; because they are strings, values such as "1" and "01"
    /// stay distinct.
    /// </summary>
    private string _sectionNumber;
    private string _board;
    /// <summary>
    /// Fields are grouped by seat in the order north, east, south, west. Each group holds notrump,
    /// the four suits and then hcp, the same order the properties follow below.
    /// </summary>
    private string _northNotrump;
    private string _northSpades;
    private string _northHearts;
    private string _northDiamonds;
    private string _northClubs;
    /// <summary>
    /// Unlike handrecord, which has only four suit fields per seat, each seat here also has notrump
    /// and hcp entries, so the two classes do not map field for field.
    /// </summary>
    private string _northHcp;
    private string _eastNotrump;
    private string _eastSpades;
    private string _eastHearts;
    private string _eastDiamonds;
    private string _eastClubs;
    private string _eastHcp;
    private string _southNotrump;
    private string _southSpades;
    private string _southHearts;
    private string _southDiamonds;
    private string _southClubs;
    private string _southHcp;
    private string _westNotrump;
    private string _westSpades;
    private string _westHearts;
    private string _westDiamonds;
    private string _westClubs;
    private string _westHcp;

    /// <summary>
    /// Each property passes straight through: setting null stores null, and getting returns
    /// whatever was last stored.
    /// </summary>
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
    public string northNotrump
    {
        get { return _northNotrump; }
        set { _northNotrump = value; }
    }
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
    public string northHcp
    {
        get { return _northHcp; }
        set { _northHcp = value; }
    }
    public string eastNotrump
    {
        get { return _eastNotrump; }
        set { _eastNotrump = value; }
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
    public string eastHcp
    {
        get { return _eastHcp; }
        set { _eastHcp = value; }
    }
    public string southNotrump
    {
        get { return _southNotrump; }
        set { _southNotrump = value; }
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
    public string southHcp
    {
        get { return _southHcp; }
        set { _southHcp = value; }
    }
    public string westNotrump
    {
        get { return _westNotrump; }
        set { _westNotrump = value; }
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
    /// <summary>
    /// This is the last property. Each entry above pairs one private string field with one
    /// lower-case property of the same name.
    /// </summary>
    public string westHcp
    {
        get { return _westHcp; }
        set { _westHcp = value; }
    }
}
