using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.ScoreCalculation;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// The result of one board at one table: a played contract with its tricks and lead, a pass, a board not played or an
/// artificial score.
/// </summary>
public class BridgeContract
{
    public BridgeContract()
    {
    }

    public BridgeContract(ContractLevel level, Denomination denomination, ContractStake stake, ContractTricksMade tricksMade,
        PairDirection declaringSide, PlayerDirection declarer, bool isSwitched, Suit leadSuit, CardFlags leadCard)
    {
        Level = level;
        Denomination = denomination;
        Stake = stake;
        TricksMade = tricksMade;
        DeclaringSide = declaringSide;
        Declarer = declarer;
        IsSwitched = isSwitched;
        LeadSuit = leadSuit;
        LeadCard = leadCard;
    }

    public ContractLevel Level { get; set; }
    public Denomination Denomination { get; set; }
    public ContractStake Stake { get; set; }
    public ContractTricksMade TricksMade { get; set; } = ContractTricksMade.UnKnown;
    public PlayerDirection Declarer { get; set; }
    public PairDirection DeclaringSide { get; set; }
    public bool IsSwitched { get; set; }
    public Suit LeadSuit { get; set; }
    public CardFlags LeadCard { get; set; }
    /// <summary>Whether the declaring side was vulnerable, for the point score.</summary>
    public bool IsVulnerable { get; set; }
    public ArtificialScoreType ArtificialResultLevel { get; private set; }
    public ArtificialScoreType? OpponentArtificialResultLevel { get; private set; }

    /// <summary>A level of 1 to 7: a played contract.</summary>
    public bool IsContract => Level is >= ContractLevel.One and <= ContractLevel.Seven;
    public bool IsNatural => IsContract;
    public bool IsNotPlayed => Level == ContractLevel.NoPlay;
    public bool IsArtificial => Level == ContractLevel.Artificial;
    public bool IsEmpty => Level == ContractLevel.Undefined;

    /// <summary>The declarer seat when known, else the declaring side.</summary>
    public PairOrPlayerDirection DeclarerOrDeclaringSide => Declarer != PlayerDirection.None
        ? (PairOrPlayerDirection)Declarer
        : DeclaringSide switch
        {
            PairDirection.NorthSouth => PairOrPlayerDirection.NorthSouth,
            PairDirection.EastWest => PairOrPlayerDirection.EastWest,
            _ => PairOrPlayerDirection.None
        };

    /// <summary>Tricks over (positive, 0 when just made) or under (negative) the contract; null without a played result.</summary>
    public int? Result => IsContract && TricksMade != ContractTricksMade.UnKnown ? (int)TricksMade - 6 - (int)Level : null;

    /// <summary>The point score from North-South's view: 0 for a pass, null without a played result.</summary>
    public int? NorthSouthPointScore => Level == ContractLevel.Pass ? 0
        : Result == null ? null
        : new PointScoreCalculator().CalculateScore(this, IsVulnerable)
          * (DeclarerOrDeclaringSide is PairOrPlayerDirection.East or PairOrPlayerDirection.West or PairOrPlayerDirection.EastWest ? -1 : 1);

    /// <summary>The lead as suit symbol and rank, e.g. "♥K"; empty without a lead.</summary>
    public string LeadCardDescription => HasLeadCard()
        ? SuitDescriptor.Instance.GetDescription(LeadSuit) + CardFlagsDescriptor.Instance.GetDescription(LeadCard)
        : string.Empty;

    public static BridgeContract CancelledBoard() => new() { Level = ContractLevel.NoPlay };

    public static BridgeContract PassedBoard(PairDirection declaringSide) => new() { Level = ContractLevel.Pass, DeclaringSide = declaringSide };

    public static BridgeContract ArtificiallyScoredBoard(ArtificialScoreType result, PairDirection side, ArtificialScoreType? opponentResult)
    {
        var contract = new BridgeContract { DeclaringSide = side };
        contract.SetArtificialResult(result, opponentResult);
        return contract;
    }

    public void SetArtificialResult(ArtificialScoreType result, ArtificialScoreType? opponentResult)
    {
        Level = ContractLevel.Artificial;
        ArtificialResultLevel = result;
        OpponentArtificialResultLevel = opponentResult;
    }

    /// <summary>Sets the tricks taken from the difference to the contract: +2 two over, -1 one down.</summary>
    public void CalculateTotalTricks(int difference) => TricksMade = (ContractTricksMade)(6 + (int)Level + difference);

    public bool IsMade() => Result >= 0;

    public int UpTricks() => IsMade() ? Result!.Value : 0;

    public int DownTricks() => Result < 0 ? -Result!.Value : 0;

    public bool HasLeadCard() => LeadSuit != Suit.None && LeadCard != CardFlags.None;

    /// <summary>"=" when made exactly, else the signed difference, e.g. "+1" or "-2".</summary>
    public string ResultText() => Result switch { null => "", 0 => "=", > 0 => $"+{Result}", _ => Result.ToString() };

    public string ArtifialScoretypeDescription(ArtificialScoreType? scoreType) => scoreType switch
    {
        ArtificialScoreType.Artificial40 => "40%",
        ArtificialScoreType.Artificial50 => "50%",
        ArtificialScoreType.Artificial60 => "60%",
        _ => ""
    };

    /// <summary>The contract and result as one log text, e.g. "4S x -1" or "pass".</summary>
    public string ToLogRegistration() => Level switch
    {
        ContractLevel.Pass => "pass",
        ContractLevel.NoPlay => "not played",
        ContractLevel.Artificial => $"{ArtifialScoretypeDescription(ArtificialResultLevel)}-{ArtifialScoretypeDescription(OpponentArtificialResultLevel)}",
        _ when IsContract => $"{(int)Level}{(Denomination == Denomination.NoTrump ? "NT" : Denomination.ToString()[..1])}{(Stake == ContractStake.Doubled ? " x" : Stake == ContractStake.Redoubled ? " xx" : "")} {ResultText()}",
        _ => ""
    };
}

/// <summary>The card led: its suit and rank.</summary>
public record Lead(Suit Suit, CardFlags Card);
