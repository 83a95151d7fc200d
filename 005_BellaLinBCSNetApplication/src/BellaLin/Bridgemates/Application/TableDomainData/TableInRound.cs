using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.TableDomainData;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaLin.Bridgemates.Application.TableDomainData
{
	/// <summary>
	/// A ready-to-display Domain Model class for the UC_TableItemSupervisor
	/// that defines the information contained in one row of the DataGridView
	/// found in this user control.
	/// The row to be displayed is created for every round.
	/// It returns only what is to be displayed in the UC_TableItem object
	/// in the control library. We can bind the model to the control.
	/// </summary>
	public class TableInRound : IEquatable<TableInRound>
	{
		/// <summary>
		/// IsToBePlayed is true only when at least one board is given. The boards are enumerated
		/// twice, once to copy and once by Any.
		/// </summary>
		public TableInRound(string sectionLetters, int roundNumber, int tableLabel, int tableNumber,
			IEnumerable<BoardResultOnTableInRound> boards)
		{
			SectionLetters = sectionLetters;
			RoundNumber = roundNumber;
			TableLabel = tableLabel;
			TableNumber = tableNumber;
			Boards = new List<BoardResultOnTableInRound>(boards);
			IsToBePlayed = boards.Any();
		}


		/// <summary>
		/// Here TableLabel and TableNumber both come from TableNumberId. Without a before-play
		/// movement both pair numbers become 0 and their labels "0".
		/// </summary>
		public TableInRound(RoundModel fullRound, ValueTuple<string, string> pairNames)
		{
			this.SectionLetters = fullRound.SectionLetterId;
			this.RoundNumber = fullRound.RoundId;
			this.TableLabel = fullRound.TableNumberId;
			this.TableNumber = fullRound.TableNumberId;
			this.EastWestPairNumber = fullRound.GetMovement(B3I_Moment.BeforePlay)?.PairEastWest ?? 0;
			this.EastWestPairLabel = EastWestPairNumber.ToString();
			this.NorthSouthPairNumber = fullRound.GetMovement(B3I_Moment.BeforePlay)?.PairNorthSouth ?? 0;
			this.NorthSouthPairLabel = NorthSouthPairNumber.ToString();

			// Item1 of pairNames is north-south and Item2 east-west.
			this.EastWestPairNames = pairNames.Item2; 
			this.NorthSouthPairNames = pairNames.Item1; 


			MovementModel? movemnt = fullRound.GetMovement(B3I_Moment.BeforePlay);
			IsSitOut = movemnt?.IsSitOut ?? false;

			IsToBePlayed = fullRound.HasBoards;
			// Only the north-south result of each expected board is kept for display.
			var boardIterator = fullRound.BoardModel.GetAllExpectedBoardResults().Select(br => br.NorthSouthResult);
			var boards = boardIterator.Select(boardResult => new BoardResultOnTableInRound(boardResult));
			Boards = boards.ToList();
		}


		//													
		//	Unique identifiers of a recorded Round			
		//													
		public string SectionLetters
		{
			get;
			set;
		}

		/// <summary>
		/// The original number in the event configuration and output.
		/// </summary>
		public int TableNumber
		{
			get;
			set;
		}

		/// <summary>
		/// A number defined by the organizer, regardless of its value
		/// </summary>
		public int TableLabel
		{
			get;
			set;
		}

		public int RoundNumber
		{
			get;
			set;
		}
		//													
		//	Properties of a played Round 					
		//													

		public int NumberOfBoards
		{
			get
			{
				return Boards.Count;
			}
		}

		public int NumberOfBoardsCompleted
		{
			get
			{
				// A board counts as completed once it is no longer awaiting a score.
				return Boards.Count(br => !br.AwaitingScore);
			}
		}

		public bool IsSitOut
		{
			get;
			set;
		}
		public bool IsInProgress
		{
			get
			{
				return Boards.Any(br => br.IsInProgress);
			}
		}

		//													
		//	Properties of round not (yet) played			
		//													

		public bool IsToBePlayed
		{
			get;
			set;
		}

		public int NorthSouthPairNumber
		{
			get;
			set;
		}

		public string NorthSouthPairLabel
		{
			get;
			set;
		}

		public int EastWestPairNumber
		{
			get;
			set;
		}

		public string EastWestPairLabel
		{
			get;
			set;
		}

		public string NorthSouthPairNames
		{
			get;
			set;
		}

		public string EastWestPairNames
		{
			get;
			set;
		}
		public int BoardGroupNumber
		{
			get;set;
		}

		public List<BoardResultOnTableInRound> Boards
		{
			get;
			set;
		}

		/// <summary>
		/// Shallow copy: the clone shares the same Boards list with the original.
		/// </summary>
		public TableInRound Clone()
		{
			return (TableInRound)this.MemberwiseClone();
		}

		/// <summary>
		/// Hashes the same three fields that Equals compares. Changing them while the object sits
		/// in a hash set or dictionary key breaks lookups. A null SectionLetters throws here.
		/// </summary>
		public override int GetHashCode()
		{
			return ((unchecked(23 * 31)+this.TableLabel)*31+this.RoundNumber)*31+this.SectionLetters.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TableInRound);
		}

		public bool Equals(TableInRound other)
		{
			if (other is null)
			{ 
				return false;
			}
			if (object.ReferenceEquals(this, other))
			{
				return true;
			}
			// A row is identified by section, round and table label only; TableNumber, pairs and
			// boards are ignored. Two rows for section A, round 3, label 5 are equal even with
			// different boards.
			return this.TableLabel == other.TableLabel && this.RoundNumber == other.RoundNumber && this.SectionLetters == other.SectionLetters;
		}

		public static bool operator ==(TableInRound? left, TableInRound? right)
		{
			// This also covers both sides being null.
			if (Object.ReferenceEquals(left, right))
			{
				return true;
			}
			if (left is null)
			{
				return right is null;
			}
			return left.Equals(right);
		}
		public static bool operator !=(TableInRound? left, TableInRound? right)
		{
			if (Object.ReferenceEquals(left, right))
			{
				return false;
			}
			if (left is null)
			{
				return !(right is null);
			}
			return !left.Equals(right);
		}

	}
}
