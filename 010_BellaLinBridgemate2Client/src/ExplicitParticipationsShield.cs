using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Pure resolution rules for the Bridgemate II push set: what a round–1 seat is,
/// and how an explicit round–≥2 placement participation is written into round 1.
/// No I/O and no Bm2USBService state.
/// </summary>
namespace BellaLin.Bridgemate2.Client
{
	internal static class ExplicitParticipationsShield
	{
		/// <summary>
		/// Derive the round-one seat for a participation row. For round 1 the row
		/// is itself round one. For later rounds the movement supplies the pair;
		/// the pair's single round-one table and scoring side give the seat.
		/// The derivation is undefined when the pair has more or fewer than one
		/// round-one table.
		/// </summary>
		internal static (int TableNumberId, B3I_Direction Position)? ResolveRoundOneSeat(
			int tableNumber,
			int roundNumber,
			B3I_Direction position,
			WinnersType winners,
			Func<int, int, MovementModel?> getMovementForTableRound,
			Func<(int PairNumber, B3I_ScoringSide ScoringSide), List<(string SectionLetter, int TableNumber, int RoundNumber, B3I_ScoringSide ScoringSide)>> getTablesForPair)
		{
			// A round-one row needs no movement lookup and is returned as given.
			if (roundNumber <= 1)
				return (tableNumber, position);

			MovementModel? movement = getMovementForTableRound(tableNumber, roundNumber);
			if (movement == null)
				return null;

			B3I_ScoringSide side = position.ToScoringSide();
			int pair = side switch
			{
				B3I_ScoringSide.NorthSouth => movement.PairNorthSouth,
				B3I_ScoringSide.EastWest => movement.PairEastWest,
				_ => 0
			};
			// Pair 0 means the movement has no pair on that side, so no seat can be derived.
			if (pair == 0)
				return null;

			// With one winner the pair is looked up without a scoring side, since pairs then do
			// not belong to a line.
			B3I_ScoringSide pairSide = winners == WinnersType.One ? B3I_ScoringSide.Neutral : side;
			var roundOneTables = (getTablesForPair((pair, pairSide))
				?? new List<(string, int, int, B3I_ScoringSide)>())
				.Where(t => t.RoundNumber == 1)
				.ToList();
			// Zero or several round-one tables make the seat ambiguous, so the row is dropped
			// instead of guessed.
			if (roundOneTables.Count != 1)
				return null;

			var roundOne = roundOneTables[0];
			// North and East are first seats and keep that role on the pair's round-one side; for
			// example East in a later round maps to North if the pair sat NS in round one.
			bool first = position == B3I_Direction.North || position == B3I_Direction.East;
			switch (roundOne.ScoringSide)
			{
				case B3I_ScoringSide.NorthSouth:
					return (roundOne.TableNumber, first ? B3I_Direction.North : B3I_Direction.South);
				case B3I_ScoringSide.EastWest:
					return (roundOne.TableNumber, first ? B3I_Direction.East : B3I_Direction.West);
				default:
					return null;
			}
		}

		internal static bool IsSecondSeat(B3I_Direction position)
		{
			return position == B3I_Direction.South || position == B3I_Direction.West;
		}

		/// <summary>
		/// Replace the rows at second seats in the given sections by empty placeholder rows.
		/// </summary>
		internal static List<ParticipationModel> ApplySecondSeatPlaceholders(
			List<ParticipationModel> pushSet,
			IReadOnlySet<string>? placeholderSections)
		{
			// A null or empty set leaves the list itself unchanged, not copied.
			if (placeholderSections == null || placeholderSections.Count == 0)
				return pushSet;

			return pushSet
				.Select(row => placeholderSections.Contains(row.SectionLetterId) && IsSecondSeat(row.Position)
					? new ParticipationModel(string.Empty, row.SectionLetterId, row.TableNumberId, row.RoundId, row.Position, row.Source, B3I_Moment.Placeholder, "", "", "")
					: row)
				.ToList();
		}

		/// <summary>
		/// Decide the seat, player number and player name to write for a participation.
		/// In explicit sections the round-one seat is derived (second seats in placeholder
		/// sections get no player); elsewhere the player's first participation gives the seat.
		/// </summary>
		internal static (int TableNumberId, B3I_Direction Position, string PlayerNumber, string PlayerName)? ResolveSeatWrite(
			ParticipationModel participation,
			string sectionLetters,
			int tableNumber,
			int roundNumber,
			IReadOnlySet<string>? explicitSections,
			IReadOnlySet<string>? placeholderSections,
			Func<string, int, int, B3I_Direction, (int TableNumberId, B3I_Direction Position)?> resolveRoundOneSeat,
			Func<string, string, ParticipationModel?> getFirstParticipationForPlayer,
			Func<ParticipationModel, string> extractPlayerNumber,
			Action<string>? warn = null)
		{
			// In explicit sections the seat comes from the movement; elsewhere from the player's
			// first stored participation.
			if (explicitSections != null && explicitSections.Contains(sectionLetters))
			{
				(int TableNumberId, B3I_Direction Position)? seat =
					resolveRoundOneSeat(sectionLetters, tableNumber, roundNumber, participation.Position);
				if (seat == null)
				{
					warn?.Invoke($"No round-one seat could be derived for {participation}; the Bridgemate II is not updated.");
					return null;
				}

				// Second seats in placeholder sections get an empty number and name, matching
				// ApplySecondSeatPlaceholders.
				if (placeholderSections != null && placeholderSections.Contains(sectionLetters) && IsSecondSeat(seat.Value.Position))
					return (seat.Value.TableNumberId, seat.Value.Position, string.Empty, string.Empty);

				return (seat.Value.TableNumberId, seat.Value.Position, extractPlayerNumber(participation), participation.Player.CompositeName());
			}

			ParticipationModel? firstParticipation = getFirstParticipationForPlayer(participation.PlayerNumberId, participation.SectionLetterId);
			if (firstParticipation == null)
				return null;

			return (firstParticipation.TableNumberId, firstParticipation.Position, extractPlayerNumber(participation), participation.Player.CompositeName());
		}

		/// <summary>
		/// Build the round-one push set. Round-one rows are kept as entered. When
		/// <paramref name="translateLiteralRounds"/> is true, rows from round two onwards
		/// in the explicit sections are appended once, as copies moved to their derived
		/// round-one seat; a seat that is already taken is not added again.
		/// </summary>
		internal static List<ParticipationModel> BuildRoundOnePushSet(
			IEnumerable<ParticipationModel> participations,
			bool translateLiteralRounds,
			IReadOnlySet<string>? explicitSections,
			Func<string, int, int, B3I_Direction, (int TableNumberId, B3I_Direction Position)?> resolveRoundOneSeat,
			Action<string>? warn = null)
		{
			List<ParticipationModel> round1Set = participations.Where(p => p.RoundId == 1).ToList();

			if (!translateLiteralRounds || explicitSections == null || explicitSections.Count == 0)
				return round1Set;

			// Seeding with the round-one rows means a seat entered directly in round one always
			// wins over a derived one.
			HashSet<(string Section, int Table, B3I_Direction Position)> seen =
				round1Set.Select(p => (p.SectionLetterId, p.TableNumberId, p.Position)).ToHashSet();

			foreach (ParticipationModel row in participations
				.Where(p => p.RoundId > 1 && explicitSections.Contains(p.SectionLetterId))
				.OrderBy(p => p.RoundId))
			{
				(int TableNumberId, B3I_Direction Position)? seat =
					resolveRoundOneSeat(row.SectionLetterId, row.TableNumberId, row.RoundId, row.Position);
				if (seat == null)
				{
					warn?.Invoke($"No round-one seat could be derived for {row}; the Bridgemate II is not updated.");
					continue;
				}

				if (!seen.Add((row.SectionLetterId, seat.Value.TableNumberId, seat.Value.Position)))
					continue;

				// A clone is changed so the caller's later-round rows stay untouched.
				ParticipationModel appended = row.Clone();
				appended.TableNumberId = seat.Value.TableNumberId;
				appended.RoundId = 1;
				appended.Position = seat.Value.Position;
				round1Set.Add(appended);
			}

			return round1Set;
		}
	}
}
