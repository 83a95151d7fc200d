/*
 * ReceivedData is one board-result row of the ReceivedData table, built from a queued save-board
 * event. The constructor copies the board, table, round and pair numbers. It works out the
 * declaring pair and the suspicion level, then calls FillContract to turn the contract into the
 * text columns (Contract, Result, LeadCard, NS_EW, Remarks) through descriptor singletons. Static
 * members build the SQL text for select, delete, insert and update, and PersistableObject supplies
 * the matching @-parameters. The Get... methods turn the stored codes back into enum values for
 * LogFileText. Equality and hashing use only ID.
 */
using System.Collections;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Bridgemate3.Infrastructure.Properties;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities;

/// <summary>
/// Rows read back from SQL are mapped onto the settable properties by name, so property names must
/// match the selected columns and aliases.
/// </summary>
public class ReceivedData : IEquatable<ReceivedData>
{
    #region ResultCodes
    /// <summary>
    /// Text codes stored in or compared against the text columns. Several share a value: Spades,
    /// CardSpades and South are all "S", so a lone "S" in NS_EW is read as South by
    /// GetPlayerDirection.
    /// </summary>
    public const string NoTrump = "NT";
    public const string Spades = "S";
    public const string Hearts = "H";
    public const string Diamonds = "D";
    public const string Clubs = "C";
    public const string Ace = "A";
    public const string King = "K";
    public const string Queen = "Q";
    public const string Jack = "J";
    public const string Ten = "T";
    public const string Nine = "9";
    public const string Eight = "8";
    public const string Seven = "7";
    public const string Six = "6";
    public const string Five = "5";
    public const string Four = "4";
    public const string Three = "3";
    public const string Two = "2";
    public const string TenNumber = "10";
    public const string CardSpades = "S";
    public const string CardHearts = "H";
    public const string CardDiamonds = "D";
    public const string CardClubs = "C";
    public const string Pass = "PASS";
    public const string NotPlayed = "NOT PLAYED";
    public const string NotPlayedWrite = "Not played";
    public const string AvgMinAvgMin = "40%-40%";
    public const string AvgMinAvgPlus = "40%-60%";
    public const string AvgMinAvg = "40%-50%";
    public const string AvgAvg = "50%-50%";
    public const string AvgAvgMin = "50%-40%";
    public const string AvgAvgPlus = "50%-60%";
    public const string AvgPlusAvgMin = "60%-40%";
    public const string AvgPlusAvg = "60%-50%";
    public const string AvgPlusAvgPlus = "60%-60%";
    public const string Doubled = "X";
    public const string Redoubled = "XX";
    public const string ContractMade = "=";
    public const string Switched = "WRONG DIRECTION";
    public const string SwitchedWrite = "Wrong direction";
    public const string Deleted = "RESULT ERASED";
    public const string DeletedWrite = "Result erased";
    public const string ArbitralScore = "ARBITRAL SCORE";
    public const string AveragePlus = "60%";
    public const string Average = "50%";
    public const string AverageMinus = "40%";
    public const string North = "N";
    public const string East = "E";
    public const string South = "S";
    public const string West = "W";
    public const string NorthSouth = "NS";
    public const string EastWest = "EW";
    /// <summary>
    /// Values of SuspiciousContract; the constructor sets 1 or 2 and otherwise leaves the default
    /// of 0.
    /// </summary>
    public const int NoSuspicion = 0;
    public const int Suspicion = 1;
    public const int SuspicionAllayed = 2;
    #endregion ResultCodes
    public ReceivedData()
    {
        // Starts as an empty list so callers can add comparable results without a null check.
        ComparableResults = [];
    }
    /// <summary>
    /// The section id comes in separately because the event item does not carry it. NS_EW set here
    /// is only a first value, because FillContract at the end may overwrite it.
    /// </summary>
    public ReceivedData(SaveBoardResultEventQueueItem item, int sectionId) : this()
    {
        Board = item.BoardNumber;
        Section = sectionId;
        Table = item.TableNumber;
        Round = item.RoundNumber;
        NS_EW = BcsDirectionDescriptor.Instance.GetDescription(item.DeclarerDirection);
        PairNS = item.PairNS.ToInteger();
        PairEW = item.PairEW.ToInteger();
        // Stamps the entry with the local clock, not with any time carried by the event.
        SetDateAndTime();
        // When the result was entered in the wrong direction, the pair numbers are swapped. For
        // example, with a NorthSouth declaring side, IsSwitched true, PairNS 3 and PairEW 7,
        // Declarer becomes 7. With no declaring side it falls back to the NS pair.
        switch (item.Contract.DeclaringSide)
        {
            case BellaLin.Bridge.Net5.Interfaces.PairDirection.NorthSouth:
                Declarer = (item.IsSwitched ? item.PairEW : item.PairNS).ToInteger();
                break;
            case BellaLin.Bridge.Net5.Interfaces.PairDirection.EastWest:
                Declarer = (item.IsSwitched ? item.PairNS : item.PairEW).ToInteger();
                break;
            default:
                Declarer = PairNS;
                break;
        }

        // Any other suspicion level leaves SuspiciousContract at NoSuspicion (0).
        switch (item.SuspicionLevel)
        {
            case BM3Infrastructure.Enums.SuspicionLevel.Suspicion:
                SuspiciousContract = Suspicion;
                break;
            case BM3Infrastructure.Enums.SuspicionLevel.Allayed:
                SuspiciousContract = SuspicionAllayed;
                break;
        }
        // Runs last so its NS_EW and Remarks override the values set above.
        FillContract(item.Contract, item.IsSwitched);
    }

    /// <inheritdoc />
    public override string ToString()
    {
        return $"Section {Section} Board {Board} Pairs {PairNS}-{PairEW}: {Contract} by {NS_EW}";
    }

    /// <summary>
    /// Starts empty rather than null because IsNotPlayed and IsArtificialResult read it without a
    /// null check.
    /// </summary>
    public string Remarks { get; set; } = "";

    /// <summary>
    /// Fill contract information fields
    /// </summary>
    public void FillContract(BridgeContract contract, bool isSwitched)
    {
        BcsContractStakeDescriptor stakeDescriptor = BcsContractStakeDescriptor.Instance;
        BellaLin.Bridge.Net5.EnumDescriptions.BcsDenominationDescriptor denominationDescriptor = BellaLin.Bridge.Net5.EnumDescriptions.BcsDenominationDescriptor.Instance;
        BcsContractLevelDescriptor levelDescriptor = BcsContractLevelDescriptor.Instance;
        var bcsPairDirectionDescriptor = BcsPairDirectionDescriptor.Instance;
        var playerDirectionDescriptor = BellaLin.Bridge.Net5.EnumDescriptions.BcsPlayerDirectionDescriptor.Instance;
        // Resets the three fields first, so a contract that is not natural leaves Contract, Result
        // and LeadCard empty instead of keeping old values.
        Contract = string.Empty;
        Result = string.Empty;
        LeadCard = string.Empty;
        if (contract.IsNatural)
        {
            Contract = levelDescriptor.GetDescription(contract.Level);
            Contract += " " + denominationDescriptor.GetDescription(contract.Denomination);
            Contract += " " + stakeDescriptor.GetDescription(contract.Stake);
            // If a descriptor returns an empty text, such as for the stake, the joining space
            // would be left at the end, so Trim removes it.
            Contract = Contract.Trim(); //Remove trailing and leading spaces
            Result = contract.ResultText();
            BcsSuitDescriptor suitDescriptor = BcsSuitDescriptor.Instance;
            // LeadCard is the suit code followed by the card code. GetLeadcardSuit and
            // GetLeadcardText take the first character as the suit and the rest as the rank.
            LeadCard = suitDescriptor.GetDescription(contract.LeadSuit);
            BcsCardFlagsDescriptor cardFlagsDescriptor = BcsCardFlagsDescriptor.Instance;
            LeadCard += cardFlagsDescriptor.GetDescription(contract.LeadCard);
            // A named declaring player is preferred; only when it is NotDefined is the side
            // description (pair direction) used.
            if (contract.Declarer == BellaLin.Bridge.Net5.Interfaces.PlayerDirection.NotDefined)
                NS_EW = bcsPairDirectionDescriptor.GetDescription(contract.DeclaringSide);
            else
                NS_EW = playerDirectionDescriptor.GetDescription(contract.Declarer);
            // An empty direction falls back to North so NS_EW is never left empty for a natural
            // contract.
            if (NS_EW.IsNullOrEmpty())
                NS_EW = playerDirectionDescriptor.GetDescription(BellaLin.Bridge.Net5.Interfaces.PlayerDirection.North);
        }

        // A not-played board gets the readable remark, which IsNotPlayed later finds by
        // upper-casing it, and is booked under North.
        if (contract.IsNotPlayed)
        {
            Remarks = NotPlayedWrite;
            NS_EW = playerDirectionDescriptor.GetDescription(BellaLin.Bridge.Net5.Interfaces.PlayerDirection.North);
        }

        // The remark joins both sides' artificial score descriptions with a dash, for example
        // "40%-60%" as in the AvgMinAvgPlus pattern.
        if (contract.IsArtificial)
        {
            Remarks = contract.ArtifialScoretypeDescription(contract.ArtificialResultLevel);
            Remarks += "-";
            Remarks += contract.ArtifialScoretypeDescription(contract.OpponentArtificialResultLevel);
            NS_EW = playerDirectionDescriptor.GetDescription(BellaLin.Bridge.Net5.Interfaces.PlayerDirection.North);
        }

        // Checked last, so a wrong-direction remark replaces any not-played or artificial remark
        // set above. IsSwitched detects it by upper-casing to "WRONG DIRECTION".
        if (isSwitched)
            Remarks = SwitchedWrite;
    }
    /// <summary>
    /// Passes the stored text fields through the Get... conversions, so the log sees enum values
    /// rather than raw codes.
    /// </summary>
    public string LogFileText(string sectionLetters, BridgeContract contract)
    {
        return Bridgemate3Support.BoardResultLogFileText(sectionLetters, contract, Table, Round, Board, 
            GetPlayerDirection(), GetLeadcardRank(), GetLeadcardSuit(), Erased, PairNS, PairEW, GetPairDirection());
    }

    private string GetDirectionText()
    {
        return DapperBwsSupport.GetDirectionText(NS_EW);
    }

    /// <summary>
    /// Builds a localized short name for the lead card. An unknown suit character adds nothing. Any
    /// rank other than A, K, Q, J or T, such as "9" or "10", is appended as it stands.
    /// </summary>
    private string GetLeadcardText()
    {
        if (LeadCard.IsNullOrWhiteSpace())
            return "";
        string suit = LeadCard.Substring(0, 1);
        string rank = LeadCard.Substring(1);
        string result = "";
        switch (suit)
        {
            case "S":
                result += Resources.Logging_SpadesShort;
                break;
            case "H":
                result += Resources.Logging_Hearts_Short;
                break;
            case "D":
                result += Resources.Logging_Diamonds_Short;
                break;
            case "C":
                result += Resources.Logging_Clubs_Short;
                break;
        }

        switch (rank)
        {
            case "A":
                result += Resources.Logging_Ace_Short;
                break;
            case "K":
                result += Resources.Logging_King_Short;
                break;
            case "Q":
                result += Resources.Logging_Queen_Short;
                break;
            case "J":
                result += Resources.Logging_Jack_Short;
                break;
            case "T":
                result += Resources.Logging_Ten_Short;
                break;
            default:
                result += rank;
                break;
        }

        return result;
    }
    internal const string TableName = nameof(ReceivedData);
    #region Table Fields in DB
    public int ID { get; set; }
    public int Section { get; set; }

    public int Table { get; set; }

    public int Round { get; set; }

    public int Board { get; set; }
    
    public int PairNS { get; set; }

    public int PairEW { get; set; }

    /// <summary>
    /// Both checks are case-insensitive because Remarks is upper-cased before matching; IsSwitched
    /// also treats a null Remarks as empty.
    /// </summary>
    public bool IsSwitched => (Remarks ?? string.Empty).ToUpper().Contains(Switched);

    public bool IsNotPlayed => Remarks.ToUpper().Contains(NotPlayed);

    /// <summary>
    /// This matches remarks built by FillContract for artificial scores, such as "40%-60%", where
    /// the third character is "%". A remark of three characters or fewer is never treated as
    /// artificial.
    /// </summary>
    public bool IsArtificialResult { get => Remarks.Length > 3 && Remarks.Substring(2, 1) == "%";}

    /// <summary>
    /// Holds a pair number, not a direction.
    /// </summary>
    public int Declarer { get; set; }
    /// <summary>
    /// Holds a player code (N, E, S, W) or a side code (NS, EW). The database column is [NS/EW],
    /// which the queries alias or rename.
    /// </summary>
    public string NS_EW { get; set; }
    public string Contract { get; set; }
    public string Result { get; set; }
    public string LeadCard { get; set; }
    ///<summary>
    ///Date the result was entered
    ///</summary>
    public DateTime DateLog { get; set; }
    /// <summary>
    ///Time the result was entered
    ///</summary>
    public DateTime TimeLog { get; set; }
    /// <summary>
    /// Only Processed appears in the field list and the select. Processed1 to Processed4 appear in
    /// none of the query strings or in PersistableObject, so these queries neither read nor write
    /// them.
    /// </summary>
    public bool Processed { get; set; }
    public bool Processed1 { get; set; }
    public bool Processed2 { get; set; }
    public bool Processed3 { get; set; }
    public bool Processed4 { get; set; }
    /// <summary>
    /// Selected by SelectAllQuery but not in FieldNamesList, so insert and update leave the column
    /// untouched.
    /// </summary>
    public bool ExternalUpdate { get; set; }
    public bool Erased { get; set; }
    public int SuspiciousContract { get; set; }

    #endregion
    /// <summary>
    /// Not a table column; it appears in none of the queries and is shared with clones made by
    /// Clone.
    /// </summary>
    public List<ReceivedData> ComparableResults { get; set; }
    /// <summary>
    /// Returns the combined date and time of the log
    /// </summary>
    public DateTime GetDateTimeLog()
    {
        // The date and the time are stored in separate columns, so the date part of DateLog is
        // joined with the clock part of TimeLog.
        int year = DateLog.Year;
        int month = DateLog.Month;
        int day = DateLog.Day;
        int hour = TimeLog.Hour;
        int minute = TimeLog.Minute;
        int second = TimeLog.Second;
        int millisecond = TimeLog.Millisecond;
        return new DateTime(year, month, day, hour, minute, second, millisecond);
    }
    public static string SelectAllQuery
    {
        get
        {
            // [NS/EW] is aliased As NS_EW so the column maps onto the property by name. The
            // trailing space lets a filter be appended directly.
            return "Select ID, [" + nameof(Section) + "], " + nameof(Table) + ", " + nameof(Round) + ", " +
                   nameof(Board) + "," + nameof(PairNS) + "," + nameof(PairEW) + "," + nameof(Declarer) + ", " +
                   "[NS/EW] As " + nameof(NS_EW) + "," + nameof(Contract) + "," + nameof(Result) + "," +
                   nameof(LeadCard) + "," + nameof(Remarks) + "," + nameof(Processed) + "," + nameof(ExternalUpdate) + "," +
                   nameof(DateLog) + "," + nameof(TimeLog) + "," + nameof(Erased) + "," + nameof(SuspiciousContract) + " " +
                   "From ReceivedData ";
        }

    }

    /// <summary>
    /// Each filter is added only when every earlier one was given. For example, sectionId 2, no
    /// tableNumber and roundNumber 3 gives "Where [Section]=2 " and the round is ignored. With no
    /// arguments the query deletes every row.
    /// </summary>
    public static string DeleteQuery(int? sectionId = default, int? tableNumber = default, int? roundNumber = default, int? boardNumber = default)
    {
        string result = "Delete From ReceivedData ";
        if (sectionId.HasValue)
        {
            result += "Where [" + nameof(Section) + "]="+ sectionId + " ";
            if (tableNumber.HasValue)
            {
                result += "And [" + nameof(Table) + "]="+tableNumber.Value+" ";
                if (roundNumber.HasValue)
                {
                    result += "And " + nameof(Round) + "="+roundNumber.Value;
                    if (boardNumber.HasValue)
                    {
                        result += " And " + nameof(Board) + "=" + boardNumber.Value;
                    }
                }
            }
        }

        return result;

    }
    
    /// <summary>
    /// Starts with a space and "Where" so it can be appended straight to SelectAllQuery.
    /// </summary>
    public static string BoardResultFilter(int sectionId, int tableNumber, int roundNumber, int boardNumber)
    {
        return " Where [" + nameof(Section) + "] = " + sectionId + " " +
               " And " + nameof(Table) + " = " + tableNumber + " " +
               " And " + nameof(Round) + " = " + roundNumber + " " +
               " And " + nameof(Board) + " = " + boardNumber + " ";
    }

    public static string RoundFilter(int sectionId, int tableNumber, int roundNumber)
    {
        return " Where [" + nameof(Section) + "] = " + sectionId + " " +
               " And " + nameof(Table) + " = " + tableNumber + " " +
               " And " + nameof(Round) + " = " + roundNumber + " ";
    }

    /// <summary>
    /// Sorting by ID returns the rows in ascending ID order.
    /// </summary>
    private static string OrderedBoardResultFilter(int sectionId, int tableNumber, int roundNumber, int boardNumber)
    {
        return BoardResultFilter(sectionId, tableNumber, roundNumber, boardNumber) + " Order By ID";
    }

    private static string OrderedRoundFilter(int sectionId, int tableNumber, int roundNumber)
    {
        return RoundFilter(sectionId, tableNumber, roundNumber) + " Order By ID";
    }

    public static string SelectForBoardResultQuery(int sectionId, int tableNumber, int roundNumber, int boardNumber)
    {
        return SelectAllQuery + OrderedBoardResultFilter(sectionId, tableNumber, roundNumber, boardNumber);
    }

    public static string SelectForRoundQuery(int sectionId, int tableNumber, int roundNumber)
    {
        return SelectAllQuery + OrderedRoundFilter(sectionId, tableNumber, roundNumber);
    }

    private static string AllFields()
    {
        return FieldsString("[", "]");
    }

    private static string AllParameters()
    {
        return FieldsString("@");
    }

    /// <summary>
    /// Wraps each name, joins them with commas and drops the last comma. For example, "[" and "]"
    /// give "[Board],[Contract],...,[TimeLog]".
    /// </summary>
    private static string FieldsString(string before = "", string after = "")
    {
        string result = "";
        foreach (string f in FieldNamesList().ToList())
            result += before + f + after + ",";
        result = result.RemoveLastCharacter();
        return result;
    }

    private static IEnumerable<string> FieldNamesList()
    {
        return new [] { nameof(Board), nameof(Contract), nameof(DateLog), nameof(Declarer), "Erased", 
            nameof(LeadCard), "NS_EW", nameof(PairEW), nameof(PairNS), nameof(Processed),
            nameof(Remarks), nameof(Result), nameof(Round), nameof(Section), nameof(SuspiciousContract),
            nameof(Table),
            nameof(TimeLog)
        };
    }

    public static string InsertQuery()
    {
        return ("Insert into " + nameof(ReceivedData) + " (" + AllFields() + ") " +
               "Values(" + AllParameters() +")").Replace("[NS_EW]", "[NS/EW]");
    }

    public static string UpdateQuery(long databaseId)
    {
        try
        {
            string updateArguments = "";
            for (var i = 0; i < FieldNamesList().Count(); i++)
            {
                updateArguments += "[" + FieldNamesList().ToArray()[i] + "]";
                updateArguments += " = ";
                updateArguments += "@" + FieldNamesList().ToArray()[i] + ",";
            }
            updateArguments = updateArguments.RemoveLastCharacter();
            return ("Update " + nameof(ReceivedData) + " Set " + updateArguments +
                   " Where [ID] = " + databaseId).Replace("[NS_EW]", "[NS/EW]");
        }
        catch (Exception)
        {
            return "";
        }
    }

    /// <summary>
    /// The property names equal the @-parameter names of InsertQuery and UpdateQuery. ID is left
    /// out because it only appears in the Where clause or is set by the database.
    /// </summary>
    public object PersistableObject=> new
    {
        Board, Contract, DateLog, Declarer, Erased, LeadCard, NS_EW, PairEW, PairNS, Processed, Remarks, Result, 
        Round, Section, SuspiciousContract, Table, TimeLog
    };

    /// <summary>
    /// DateLog keeps only today's date, and TimeLog keeps the clock time on the DateTime.MinValue
    /// date. Milliseconds are dropped, so GetDateTimeLog returns 0 milliseconds for values set
    /// here.
    /// </summary>
    public void SetDateAndTime()
    {
        DateTime now = DateTime.Now;
        DateLog = now.Date;
        TimeLog = new DateTime(DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day,
            now.Hour, now.Minute, now.Second);
    }
    
    /// <summary>
    /// MemberwiseClone is a shallow copy: the clone shares the ComparableResults list with the
    /// original.
    /// </summary>
    public ReceivedData Clone()
    {
        return (ReceivedData) MemberwiseClone();
    }

    /// <summary>
    /// Adds the date ticks to the time-of-day ticks, giving one sortable number. Values from
    /// SetDateAndTime have one-second resolution, so two results saved in the same second get the
    /// same number.
    /// </summary>
    public long GetTickId()
    {
        return DateLog.Date.Ticks + TimeLog.TimeOfDay.Ticks;
    }
    /// <summary>
    /// For an NS, N or S declarer the opponent is the EW pair, and otherwise the NS pair;
    /// IsSwitched swaps them. For example, NS_EW "N", PairNS 3 and PairEW 7 gives 7, or 3 if
    /// switched. An empty or unknown NS_EW is treated as the EW side.
    /// </summary>
    public int GetOpponent()
    {
        return NS_EW == NorthSouth || NS_EW==North || NS_EW ==South ? (IsSwitched ? PairNS : PairEW) : 
            (IsSwitched? PairEW : PairNS);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Only ID is hashed, to match Equals. All unsaved rows have ID 0 and so hash alike and
        // compare equal.
        return ID;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        return Equals(obj as ReceivedData);
    }

    /// <inheritdoc />
    public bool Equals(ReceivedData other)
    {
        // Identity is the database ID only; the other fields are not compared.
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return this.ID == other.ID;
    }

    /// <summary>
    /// Two nulls are equal and a null left side is unequal. Otherwise Equals handles a null right
    /// side.
    /// </summary>
    public static bool operator ==(ReceivedData left, ReceivedData right)
    {
        if (ReferenceEquals(left, right))
            return true;
        if (ReferenceEquals(left, null))
            return false;
        return left.Equals(right);
    }

    /// <summary>
    /// Same rules as ==, inverted, so that == and != always disagree.
    /// </summary>
    public static bool operator !=(ReceivedData left, ReceivedData right)
    {
        if (ReferenceEquals(left, right))
            return false;

        return ReferenceEquals(left, null) || !left.Equals(right);
    }

    /// <summary>
    /// Reads only the first character, as written by FillContract. Anything other than S, H, D or C
    /// gives NotDefined.
    /// </summary>
    public BM3Infrastructure.Enums.B3I_Suit GetLeadcardSuit()
    {
        if (LeadCard.IsNullOrEmpty())
            return BM3Infrastructure.Enums.B3I_Suit.NotDefined;
        var suit = LeadCard.Substring(0, 1);
        switch (suit)
        {
            case CardSpades:
                return BM3Infrastructure.Enums.B3I_Suit.Spades;
            case CardHearts:
                return BM3Infrastructure.Enums.B3I_Suit.Hearts;
            case CardDiamonds:
                return BM3Infrastructure.Enums.B3I_Suit.Diamonds;
            case CardClubs:
                return BM3Infrastructure.Enums.B3I_Suit.Clubs;
            default:
                return BM3Infrastructure.Enums.B3I_Suit.NotDefined;
        }
    }
    /// <summary>
    /// The rank is everything after the first character. A ten is recognized only as "10"
    /// (TenNumber); a rank written "T" falls through to None, although GetLeadcardText does accept
    /// "T".
    /// </summary>
    public BM3Infrastructure.Enums.B3I_CardRank GetLeadcardRank()
    {
        if (LeadCard.IsNullOrEmpty())
            return BM3Infrastructure.Enums.B3I_CardRank.None;
        var rank = LeadCard.Substring(1);
        switch (rank)
        {
            case Ace:
                return BM3Infrastructure.Enums.B3I_CardRank.Ace;
            case King:
                return BM3Infrastructure.Enums.B3I_CardRank.King;
            case Queen:
                return BM3Infrastructure.Enums.B3I_CardRank.Queen;
            case Jack:
                return BM3Infrastructure.Enums.B3I_CardRank.Jack;
            case TenNumber:
                return BM3Infrastructure.Enums.B3I_CardRank.Ten;
            case Nine:
                return BM3Infrastructure.Enums.B3I_CardRank.Nine;
            case Eight:
                return BM3Infrastructure.Enums.B3I_CardRank.Eight;
            case Seven:
                return BM3Infrastructure.Enums.B3I_CardRank.Seven;
            case Six:
                return BM3Infrastructure.Enums.B3I_CardRank.Six;
            case Five:
                return BM3Infrastructure.Enums.B3I_CardRank.Five;
            case Four:
                return BM3Infrastructure.Enums.B3I_CardRank.Four;
            case Three:
                return BM3Infrastructure.Enums.B3I_CardRank.Three;
            case Two:
                return BM3Infrastructure.Enums.B3I_CardRank.Two;
        }

        return BM3Infrastructure.Enums.B3I_CardRank.None;
    }
    /// <summary>
    /// Only the side codes NS and EW map to a side; a single player letter gives Undefined.
    /// </summary>
    public BM3Infrastructure.Enums.B3I_ScoringSide GetPairDirection()
    {
        switch (NS_EW)
        {
            case NorthSouth:
                return BM3Infrastructure.Enums.B3I_ScoringSide.NorthSouth;
            case EastWest:
                return BM3Infrastructure.Enums.B3I_ScoringSide.EastWest;
            default:
                return BM3Infrastructure.Enums.B3I_ScoringSide.Undefined;
        }
    }
    /// <summary>
    /// Only single player letters map here; the side codes NS and EW give NotDefined. For any given
    /// NS_EW at most one of this method and GetPairDirection returns a defined value.
    /// </summary>
    public BM3Infrastructure.Enums.B3I_Direction GetPlayerDirection()
    {
        switch (NS_EW)
        {
            case North:
                return BM3Infrastructure.Enums.B3I_Direction.North;
            case South:
                return BM3Infrastructure.Enums.B3I_Direction.South;
            case East:
                return BM3Infrastructure.Enums.B3I_Direction.East;
            case West:
                return BM3Infrastructure.Enums.B3I_Direction.West;
        }

        return BM3Infrastructure.Enums.B3I_Direction.NotDefined;
    }
}
