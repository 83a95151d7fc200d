/*
 * Identifies one launch by section, table and round. List Contains and Remove in Pager use Equals,
 * so all three values must match.
 */
using System;

namespace BellaLin.BCS.Net.Application.Net.Pagers;

public struct LaunchData : IEquatable<LaunchData>
{
  public LaunchData(string sectionLetters, int tableNumber, int roundNumber)
  {
    SectionLetters = sectionLetters;
    TableNumber = tableNumber;
    RoundNumber = roundNumber;
  }
  public string SectionLetters { get; set; }
  public int TableNumber { get; set; }
  public int RoundNumber { get; set; }

  /// <summary>
  /// The section strings are compared by ordinal string equality.
  /// </summary>
  public bool Equals(LaunchData other)
    => SectionLetters == other.SectionLetters && TableNumber == other.TableNumber && RoundNumber == other.RoundNumber;
}
