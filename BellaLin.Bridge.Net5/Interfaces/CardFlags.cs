using System;

namespace BellaLin.Bridge.Net5.Interfaces;

/// <summary>
/// The cards of one suit as bits: bit 2 is the two up to bit 14 for the ace, the layout the double-dummy solver uses.
/// </summary>
[Flags]
public enum CardFlags
{
    None = 0,
    NoCard = None,
    NoFlag = None,
    Two = 1 << 2,
    Three = 1 << 3,
    Four = 1 << 4,
    Five = 1 << 5,
    Six = 1 << 6,
    Seven = 1 << 7,
    Eight = 1 << 8,
    Nine = 1 << 9,
    Ten = 1 << 10,
    Jack = 1 << 11,
    Queen = 1 << 12,
    King = 1 << 13,
    Ace = 1 << 14,
    Deuce = Two,
    Rank_2_Seen = Two,
    Rank_3_Seen = Three,
    Rank_4_Seen = Four,
    Rank_5_Seen = Five,
    Rank_6_Seen = Six,
    Rank_7_Seen = Seven,
    Rank_8_Seen = Eight,
    Rank_9_Seen = Nine,
    Rank_10_Seen = Ten,
    Rank_Bube_Seen = Jack,
    Rank_Dame_Seen = Queen,
    Rank_Heer_Seen = King,
    Rank_Aas_Seen = Ace
}
