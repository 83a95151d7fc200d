namespace BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;

public enum TableDirection
{
    N,
    E,
    S,
    W
}

public class PlayerDataDTO
{
    public string SessionGuid { get; set; }
    public string PlayerNumber { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string CountryCode { get; set; }
}

public class ParticipationDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public TableDirection Direction { get; set; }
    public string PlayerNumber { get; set; }
    public string LastName { get; set; }
    public bool IsRemoval { get; set; }
    public bool IsPlayerSwap { get; set; }
}

public class TdCallDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public int Status { get; set; }
    public int Hour { get; set; }
    public int Minute { get; set; }
}

public class ResultDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public int BoardNumber { get; set; }
    public int PairNS { get; set; }
    public int PairEW { get; set; }
    public int Level { get; set; }
    public int? OpponentArtificialResult { get; set; }
    public int Denomination { get; set; }
    public int Stake { get; set; }
    public int Tricks { get; set; }
    public int Declarer { get; set; }
    public int LeadSuit { get; set; }
    public int LeadRank { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsSwitched { get; set; }
    public DateTime TimeStamp { get; set; }
    public int ScoringDirection { get; set; }
}

/// <summary>One board's deal; each suit holds its cards as rank characters (T for ten).</summary>
public class HandrecordDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int ScoringGroupNumber { get; set; }
    public int BoardNumber { get; set; }
    public string NorthSpades { get; set; } = "";
    public string NorthHearts { get; set; } = "";
    public string NorthDiamonds { get; set; } = "";
    public string NorthClubs { get; set; } = "";
    public string EastSpades { get; set; } = "";
    public string EastHearts { get; set; } = "";
    public string EastDiamonds { get; set; } = "";
    public string EastClubs { get; set; } = "";
    public string SouthSpades { get; set; } = "";
    public string SouthHearts { get; set; } = "";
    public string SouthDiamonds { get; set; } = "";
    public string SouthClubs { get; set; } = "";
    public string WestSpades { get; set; } = "";
    public string WestHearts { get; set; } = "";
    public string WestDiamonds { get; set; } = "";
    public string WestClubs { get; set; } = "";
    public List<string> ValidationMessages { get; } = new();

    /// <summary>Valid when every hand holds 13 known cards and no card is dealt twice.</summary>
    public bool Validate()
    {
        ValidationMessages.Clear();
        string[][] hands =
        [
            [NorthSpades, NorthHearts, NorthDiamonds, NorthClubs], [EastSpades, EastHearts, EastDiamonds, EastClubs],
            [SouthSpades, SouthHearts, SouthDiamonds, SouthClubs], [WestSpades, WestHearts, WestDiamonds, WestClubs]
        ];
        if (BoardNumber < 1)
        {
            ValidationMessages.Add($"Invalid board number {BoardNumber}.");
        }
        for (int hand = 0; hand < 4; hand++)
        {
            int cards = hands[hand].Sum(suit => (suit ?? "").Length);
            if (cards != 13)
            {
                ValidationMessages.Add($"Hand {"NESW"[hand]} holds {cards} cards.");
            }
        }
        for (int suit = 0; suit < 4; suit++)
        {
            string cards = string.Concat(hands.Select(hand => (hand[suit] ?? "").ToUpperInvariant()));
            if (cards.Any(card => !"AKQJT98765432".Contains(card)) || cards.Distinct().Count() != cards.Length)
            {
                ValidationMessages.Add($"Suit {"SHDC"[suit]} has unknown or repeated cards: {cards}.");
            }
        }
        return ValidationMessages.Count == 0;
    }
}

/// <summary>What BCS tells the data connector about itself and the sessions it has open.</summary>
public class BCSManagementResponseDTO
{
    public string EventGuid { get; set; }
    public string ScoringFilePath { get; set; }
    public string DataConnectorFilePath { get; set; }
    public bool IsRunning { get; set; }
    public SessionInfoDTO[] SessionInformation { get; set; } = [];
}

public class SessionInfoDTO
{
    public string EventGuid { get; set; }
    public string SessionGuid { get; set; }
    public string SessionName { get; set; }
    public DateTime SessionDateTime { get; set; }
    public bool HasBeenProcessed { get; set; }
    public SectionInfoDTO[] Sections { get; set; } = [];
}

public class SectionInfoDTO
{
    public string SectionName { get; set; }
    public string SectionLetters { get; set; }
    public int ScoringGroupNumber { get; set; }
    public int NumberOfTables { get; set; }
}

public static class HandrecordDtoExtensions
{
    /// <summary>A suit as a scoring file holds it, in the DTO's form: upper-case rank characters, T for ten.</summary>
    public static string ToHandrecordDtoSuit(this string? suit) => (suit ?? "").ToUpperInvariant().Replace("10", "T");
}
