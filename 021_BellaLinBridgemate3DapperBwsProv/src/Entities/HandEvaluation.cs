/*
 * Models one row of the HandEvaluation table, identified by Section and Board, whose twenty-four
 * nullable values all live in one dictionary keyed by direction and denomination. Each named value
 * property is a thin accessor over one dictionary slot, so code using the named properties and
 * code using OptimumTricks directly see the same data. The static field lists and the two
 * anonymous-object properties give the data layer column names and Dapper parameter objects, whose
 * member names must match those column names for binding to work.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Framework.Net5.Extensions;
using Dapper;
using static BellaLin.Bridgemate3.DapperBwsProvider.Entities.Handrecord;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities;

public class HandEvaluation
{
  /// <summary>
  /// Creates the dictionary up front because every value accessor below indexes it; if
  /// OptimumTricks is later set to null, any of those accessors throws NullReferenceException.
  /// </summary>
  public HandEvaluation()
  {
    OptimumTricks = new();
  }
  /// <summary>
  /// Section and Board together form the row key used by KeyFieldNamesList and DeletableObject;
  /// unlike the other values they are plain auto-properties, not dictionary entries.
  /// </summary>
  public int Section { get; set; }
  public int Board { get; set; }

  /// <summary>
  /// Reads go through SafeGet on the (North, Clubs) key, while writes use the indexer, which adds
  /// the entry or overwrites it; assigning null stores a null value under the key rather than
  /// removing it. The other nineteen trick properties follow the same pattern for their own
  /// direction and denomination.
  /// </summary>
  public int? NorthClubs
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.Clubs));
    set => OptimumTricks[(HandDirection.North, HandDenomination.Clubs)] = value;

  }

  public int? NorthDiamonds
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.Diamonds));
    set => OptimumTricks[(HandDirection.North, HandDenomination.Diamonds)] = value;

  }

  public int? NorthHearts
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.Hearts));
    set => OptimumTricks[(HandDirection.North, HandDenomination.Hearts)] = value;

  }

  public int? NorthSpades
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.Spades));
    set => OptimumTricks[(HandDirection.North, HandDenomination.Spades)] = value;

  }

  public int? NorthNoTrump
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.NoTrump));
    set => OptimumTricks[(HandDirection.North, HandDenomination.NoTrump)] = value;

  }

  public int? SouthClubs
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.Clubs));
    set => OptimumTricks[(HandDirection.South, HandDenomination.Clubs)] = value;

  }

  public int? SouthDiamonds
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.Diamonds));
    set => OptimumTricks[(HandDirection.South, HandDenomination.Diamonds)] = value;

  }

  public int? SouthHearts
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.Hearts));
    set => OptimumTricks[(HandDirection.South, HandDenomination.Hearts)] = value;

  }

  public int? SouthSpades
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.Spades));
    set => OptimumTricks[(HandDirection.South, HandDenomination.Spades)] = value;

  }

  public int? SouthNoTrump
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.NoTrump));
    set => OptimumTricks[(HandDirection.South, HandDenomination.NoTrump)] = value;

  }

  public int? EastClubs
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.Clubs));
    set => OptimumTricks[(HandDirection.East, HandDenomination.Clubs)] = value;

  }

  public int? EastDiamonds
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.Diamonds));
    set => OptimumTricks[(HandDirection.East, HandDenomination.Diamonds)] = value;

  }

  public int? EastHearts
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.Hearts));
    set => OptimumTricks[(HandDirection.East, HandDenomination.Hearts)] = value;

  }

  public int? EastSpades
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.Spades));
    set => OptimumTricks[(HandDirection.East, HandDenomination.Spades)] = value;

  }

  public int? EastNoTrump
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.NoTrump));
    set => OptimumTricks[(HandDirection.East, HandDenomination.NoTrump)] = value;

  }

  public int? WestClubs
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.Clubs));
    set => OptimumTricks[(HandDirection.West, HandDenomination.Clubs)] = value;

  }

  public int? WestDiamonds
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.Diamonds));
    set => OptimumTricks[(HandDirection.West, HandDenomination.Diamonds)] = value;

  }

  public int? WestHearts
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.Hearts));
    set => OptimumTricks[(HandDirection.West, HandDenomination.Hearts)] = value;

  }

  public int? WestSpades
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.Spades));
    set => OptimumTricks[(HandDirection.West, HandDenomination.Spades)] = value;
  }

  public int? WestNoTrump
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.NoTrump));
    set => OptimumTricks[(HandDirection.West, HandDenomination.NoTrump)] = value;

  }

  /// <summary>
  /// The four HCP properties reuse the dictionary with HandDenomination.NotSet as the slot, so
  /// NorthHCP = 12 is stored under (North, NotSet) and never collides with North's five trick
  /// entries; with every property set, the dictionary holds 24 entries.
  /// </summary>
  public int? NorthHCP
  {
    get => OptimumTricks.SafeGet((HandDirection.North, HandDenomination.NotSet));
    set => OptimumTricks[(HandDirection.North, HandDenomination.NotSet)] = value;

  }

  public int? EastHCP
  {
    get => OptimumTricks.SafeGet((HandDirection.East, HandDenomination.NotSet));
    set => OptimumTricks[(HandDirection.East, HandDenomination.NotSet)] = value;

  }

  public int? SouthHCP
  {
    get => OptimumTricks.SafeGet((HandDirection.South, HandDenomination.NotSet));
    set => OptimumTricks[(HandDirection.South, HandDenomination.NotSet)] = value;

  }

  public int? WestHCP
  {
    get => OptimumTricks.SafeGet((HandDirection.West, HandDenomination.NotSet));
    set => OptimumTricks[(HandDirection.West, HandDenomination.NotSet)] = value;

  }
  /// <summary>
  /// Shared backing store for all twenty-four value properties; the setter is public, so assigning
  /// a new dictionary replaces every value at once.
  /// </summary>
  public Dictionary<(HandDirection, HandDenomination), int?> OptimumTricks { get; set; }

  /// <summary>
  /// Static, like the field lists, so callers can read it without an instance.
  /// </summary>
  public static string TableName => "HandEvaluation";

  /// <summary>
  /// Each entry pairs a literal column name with the property name from nameof; the two match here,
  /// but renaming a property changes only the second argument, so the literal must be updated by
  /// hand.
  /// </summary>
  public static IEnumerable<DbFieldsInformation> KeyFieldNamesList()
  {
    return new List<DbFieldsInformation>
    {
      new("Board", nameof(Board)),
      new("Section", nameof(Section)),
    };
  }

  /// <summary>
  /// Lists exactly the twenty-four dictionary-backed properties and no key columns; the order
  /// differs from the property declarations but matches the member order in PersistableObject.
  /// </summary>
  public static IEnumerable<DbFieldsInformation> ValueFieldNamesList()
  {
    return new List<DbFieldsInformation>
    {
      new("EastClubs", nameof(EastClubs)), new("EastDiamonds", nameof(EastDiamonds)),
      new("EastHearts", nameof(EastHearts)), new("EastNoTrump", nameof(EastNoTrump)),
      new("EastSpades", nameof(EastSpades)), new("NorthClubs", nameof(NorthClubs)),
      new("NorthDiamonds", nameof(NorthDiamonds)), new("NorthHearts", nameof(NorthHearts)),
      new("NorthNoTrump", nameof(NorthNoTrump)), new("NorthSpades", nameof(NorthSpades)),
      new("SouthClubs", nameof(SouthClubs)), new("SouthDiamonds", nameof(SouthDiamonds)),
      new("SouthHearts", nameof(SouthHearts)), new("SouthNoTrump", nameof(SouthNoTrump)),
      new("SouthSpades", nameof(SouthSpades)), new("WestClubs", nameof(WestClubs)),
      new("WestDiamonds", nameof(WestDiamonds)), new("WestHearts", nameof(WestHearts)),
      new("WestNoTrump", nameof(WestNoTrump)), new("WestSpades", nameof(WestSpades)),
      new("EastHCP", nameof(EastHCP)), new("NorthHCP", nameof(NorthHCP)),
      new("SouthHCP", nameof(SouthHCP)), new("WestHCP", nameof(WestHCP))
    };
  }

  /// <summary>
  /// LINQ Union yields the value fields first and then the key fields, skipping any item equal to
  /// one already yielded, so with distinct entries the result holds 26 items.
  /// </summary>
  public static IEnumerable<DbFieldsInformation> FieldNamesList() =>
    ValueFieldNamesList().Union(KeyFieldNamesList());


  /// <summary>
  /// Builds a fresh anonymous object on each read, copying the current values, for use as a Dapper
  /// parameter object; Dapper binds by member name, so each name must match a parameter in the SQL.
  /// Both key and value fields are included.
  /// </summary>
  public object PersistableObject
  {
    get
    {
      return new
      {
        EastClubs,
        EastDiamonds,
        EastHearts,
        EastNoTrump,
        EastSpades,
        NorthClubs,
        NorthDiamonds,
        NorthHearts,
        NorthNoTrump,
        NorthSpades,
        SouthClubs,
        SouthDiamonds,
        SouthHearts,
        SouthNoTrump,
        SouthSpades,
        WestClubs,
        WestDiamonds,
        WestHearts,
        WestNoTrump,
        WestSpades,
        EastHCP,
        NorthHCP,
        SouthHCP,
        WestHCP,
        Board,
        Section
      };
    }
  }

  /// <summary>
  /// Carries only Board and Section, the key fields, so a statement given this object receives the
  /// row key without any of the value columns.
  /// </summary>
  public object DeletableObject
  {
    get
    {
      return new
      {
        Board,
        Section
      };
    }
  }
}
