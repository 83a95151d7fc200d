/*
 * Defines value types laid out for passing to and from native code through marshalling. They cover
 * deal input, given either as a numeric card grid or as a text string, along with per-card search
 * results, par results and contract descriptions. Fixed-size arrays are declared with ByValArray,
 * so each Create method allocates arrays of exactly the declared size. A struct built with plain
 * new and no Create has null arrays. Input structs copy caller data into these buffers, and result
 * structs are read back through helpers that split or convert the filled buffers.
 */
namespace DdsWrapper
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.Marshalling;
    using Suit = DDSCOMWrapper.Suit;
    using Hand = DDSCOMWrapper.Hand;
    using CardValue = DDSCOMWrapper.CardValue;
    using ParDenom = DDSCOMWrapper.ParDenom;

    public struct AllContracTTypes
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public ContractType[] ContractTypes;

        /// <summary>
        /// Builds exactly ten default ContractType values so the array length matches the SizeConst
        /// of 10; the range values are ignored and only supply the count.
        /// </summary>
        public static AllContracTTypes Create()
        {
            var score = new AllContracTTypes()
            {
                ContractTypes = Enumerable.Range(1, 10).Select(idx => new ContractType()).ToArray()
            };

            return score;
        }
    }

    public struct AllParResults
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public ParResult[] ParScores;

        public static AllParResults Create()
        {
            // Each of the 32 entries comes from ParResult.Create rather than default, because a
            // default ParResult has null arrays.
            var results = new AllParResults()
            {
                ParScores = Enumerable.Range(1, 32).Select(idx => ParResult.Create()).ToArray()
            };

            return results;
        }

    }
    /// <summary>
    /// Holds a 2 by 16 score grid, whose 32 elements match its SizeConst, and a 256-char contract
    /// text buffer.
    /// </summary>
    public struct ParResult
    {

        // parScore 0 is ns, 1 is ew
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[,] ParScore;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] ParContractString;

        public static ParResult Create()
        {
            var results = new ParResult()
            {
                ParScore = new char[2, 16],
                ParContractString = new char[256]
            };

            return results;
        }

        /// <summary>
        /// Splits the 256-char contract buffer at index 128, giving the north-south half first and
        /// the east-west half second, as noted on ParScore. Each half is copied whole, so zero
        /// characters after the text stay in the returned strings.
        /// </summary>
        public string[] ToSidesStrings()
        {
            var nsString = new string(this.ParContractString.Take(128).ToArray());
            var ewString = new string(this.ParContractString.Skip(128).ToArray());

            return [nsString, ewString];
        }
    }

    /// <summary>
    /// Same layout as ParResult, but the contract text is a 2 by 128 grid, again 256 elements, so
    /// each side's text is one row.
    /// </summary>
    public struct ParResultDealer
    {
        // parScore 0 is ns, 1 is ew
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[,] ParScore;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[,] ParContractString;

        public static ParResultDealer Create()
        {
            var results = new ParResultDealer()
            {
                ParScore = new char[2, 16],
                ParContractString = new char[2, 128]
            };

            return results;
        }
    }


    public struct Deal
    {
        [MarshalAs(UnmanagedType.I4)]
        public Suit Trump;

        [MarshalAs(UnmanagedType.I4)]
        public Hand First;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Suit[] CurrentTrickSuit;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public CardValue[] CurrentTrickRank;

        /// <summary>
        /// Declared as 16 int elements in total, so the grid handed to Create is sized to hold 16
        /// values, such as 4 by 4.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[,] RemainCards;

        public static Deal Create(Hand leadingHand, Suit trump, int[,] cards, Card[] currentTrickCards)
        {
            // The trick arrays hold three slots, so zero to three played cards are accepted and
            // more are rejected.
            if (currentTrickCards.Length > 3)
            {
                throw new ArgumentException("No more than three cards may have been played to the trick under investigation.");
            }

            // The trick arrays are always three long to match SizeConst, and slots past the cards
            // played keep the enum default of 0. For example, one played card fills index 0 and
            // leaves indices 1 and 2 at 0.
            var deal = new Deal()
            {
                First = leadingHand,
                Trump = trump,
                CurrentTrickRank = new CardValue[3],
                CurrentTrickSuit = new Suit[3]
            };
            for (var trick = 0; trick <= currentTrickCards.Length - 1; trick++)
            {
                deal.CurrentTrickSuit[trick] = currentTrickCards[trick].Suit;
                deal.CurrentTrickRank[trick] = currentTrickCards[trick].Rank;
            }

            // Stores the caller's array reference without copying, so later changes to that array
            // show up in this Deal.
            deal.RemainCards = cards;

            return deal;
        }
    }

    public struct DealPbn
    {
        [MarshalAs(UnmanagedType.I4)]
        public Suit Trump;

        [MarshalAs(UnmanagedType.I4)]
        public Hand First;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Suit[] CurrentTrickSuit;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public CardValue[] CurrentTrickRank;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public char[] RemainCards; // C zero terminates

        public static DealPbn Create(Hand leadingHand, Suit trump, string cards, Card[] currentTrickCards)
        {
            // A longer string could not fit the 80-char fixed buffer.
            if (cards.Length > 80)
            {
                throw new ArgumentException("The cards parameter has more than 80 characters", nameof(cards));
            }

            if (currentTrickCards.Length > 3)
            {
                throw new ArgumentException("No more than three cards may have been played to the trick under investigation.");
            }

            var deal = new DealPbn();
            // The fresh buffer starts as all '\0', so whatever follows the copied text stays zero
            // and ends the string. For example, a 67-character string leaves slots 67 to 79 zero.
            var arr = new char[80];
            for (var i = 0; i <= cards.Length - 1; i++)
            {
                arr[i] = cards[i];
            }

            deal.First = leadingHand;
            deal.Trump = trump;
            deal.CurrentTrickRank = new CardValue[3];
            deal.CurrentTrickSuit = new Suit[3];
            // Fills the trick slots in play order; unused slots stay 0, as in Deal.Create.
            for (var trick = 0; trick <= currentTrickCards.Length - 1; trick++)
            {
                deal.CurrentTrickSuit[trick] = currentTrickCards[trick].Suit;
                deal.CurrentTrickRank[trick] = currentTrickCards[trick].Rank;
            }

            deal.RemainCards = arr;

            return deal;
        }
    }

    public struct FutureTricks
    {
        [MarshalAs(UnmanagedType.I4)]
        public int Nodes;

        [MarshalAs(UnmanagedType.I4)]
        public int Cards;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public Suit[] Suit;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public CardValue[] Rank;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public int[] EqualCards;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public int[] Score;

        /// <summary>
        /// Sets all 13 suit slots to NotSet and leaves Cards at zero, so GetContinuations on a
        /// fresh value returns an empty list.
        /// </summary>
        public static FutureTricks Create()
        {
            var tricks = new FutureTricks()
            {
                Cards = 0,
                EqualCards = new int[13],
                Nodes = 0,
                Rank = new CardValue[13],
                Score = new int[13],
                Suit = new Suit[] { DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet, DDSCOMWrapper.Suit.NotSet }
            };

            return tricks;
        }

        /// <summary>
        /// Reads only the first Cards entries, pairing Suit, Rank and Score at each index into a
        /// Card whose Tricks is that score; EqualCards is not carried over. For example, with Cards
        /// = 2 it returns the cards at indices 0 and 1 and ignores the other eleven slots.
        /// </summary>
        public List<Card> GetContinuations()
        {
            var continuations = new List<Card>();
            for (var i = 0; i <= Cards - 1; i++)
            {
                continuations.Add(new Card
                {
                    Suit = Suit[i],
                    Rank = Rank[i],
                    Tricks = Score[i]
                });
            }
            return continuations;
        }
    }

    /// <summary>
    /// Each of the five fields, including the ParDenom enum, is marshalled as a 4-byte integer, so
    /// the struct is five consecutive ints in field order.
    /// </summary>
    public struct ContractType
    {
        [MarshalAs(UnmanagedType.I4)]
        public int UnderTricks;
        [MarshalAs(UnmanagedType.I4)]
        public int OverTricks;
        [MarshalAs(UnmanagedType.I4)]
        public int Level;
        [MarshalAs(UnmanagedType.I4)]
        public ParDenom Denom;
        [MarshalAs(UnmanagedType.I4)]
        public int Seats;
    }
}
