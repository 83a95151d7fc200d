/*
 * Wraps one stored board result for a section, round, table and board. The constructor copies its
 * identifying numbers and contract and derives a flags Status once. The boolean properties are
 * views over Status, so they change if Status is later assigned. Equality and hashing use only the
 * four identifying values, so two wrappers of the same board at the same table, round and section
 * compare equal whatever their contract or status.
 */
using System;
using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure;

namespace BellaLin.BCS.Net.Application.Common.TableDomainData
{
    public class BoardResultOnTableInRound : IEquatable<BoardResultOnTableInRound>
    {
        /// <summary>
        /// The low values are single bits, and each composite member at the end combines one
        /// special-case bit with HasSpecialCase and IsComplete. HasFlag with a composite needs all
        /// of its bits, so HasUnlikelyContract (32|8|4 = 44) also matches UnlikelyContractAccepted
        /// (44|2048 = 2092).
        /// </summary>
        [Flags]
        public enum BoardOnTableInRoundStatus
        {
            NotSet = 0,
            IsCancelled = 1,
            NotStarted = 2,
            IsComplete = 4,
            HasSpecialCase = 8,
            SpecialCaseSwitched = 16,
            SpecialCaseUnlikelyContract = 32,
            SpecialCaseNotPlayed = 64,
            SpecialCaseArtificalScore = 128,
            SpecailCaseCancelled = 256,
            Absent = 512,
            NotScheduled = 1024,
            Accepted = 2048,
            // The states the BCS screens show.
            HasResult = 1 << 12, HasNoResult = 1 << 13, HasNotes = 1 << 14, NoConflict = 1 << 15, Suspicious = 1 << 16, Allayed = 1 << 17,
            Assumed = 1 << 18, IsSuspectedUnlikelyContract = 1 << 19, Counted = 1 << 20, NeedsReview = 1 << 21,
            IsSwitched = (SpecialCaseSwitched | HasSpecialCase | IsComplete),
            HasUnlikelyContract = (SpecialCaseUnlikelyContract | HasSpecialCase | IsComplete),
            UnlikelyContractAccepted = (SpecialCaseUnlikelyContract | HasSpecialCase | IsComplete | Accepted),
            HasNotBeenPlayed = (SpecialCaseNotPlayed | HasSpecialCase | IsComplete),
            HasArtificialResult = (SpecialCaseArtificalScore | HasSpecialCase | IsComplete),
            HasBeenCancelled = (SpecailCaseCancelled | HasSpecialCase | IsComplete),
        }

        private BoardOnTableInRoundStatus _status;
        private readonly BoardResultModel _boardResult;

        /// <summary>
        /// Deferred iterator: wrappers are built only while the result is enumerated, and each
        /// enumeration builds new objects. A null element throws ArgumentNullException at that
        /// point, not when Create is called.
        /// </summary>
        public static IEnumerable<BoardResultOnTableInRound> Create(IEnumerable<BoardResultModel> boardResults)
        {
            foreach (var boardResultOnTableInRound in boardResults)
            {
                yield return new BoardResultOnTableInRound(boardResultOnTableInRound);
            }
        }

        public BoardResultOnTableInRound(BoardResultModel boardResult)
        {
            _boardResult = boardResult ?? throw new ArgumentNullException(nameof(boardResult));

            // A deleted result also leaves Contract null, even when it has a level.
            if (boardResult.Level != B3I_ContractLevel.Pass && boardResult.IsDeleted == false)
            {
                // Has no Contract <=> No Bidding at the table so far
                Contract = boardResult.ToContract();
            }

            SectionLetters = boardResult.SectionLetterId;
            RoundNumber = boardResult.RoundId;
            TableLabel = boardResult.TableNumberId;
            BoardNumber = boardResult.BoardId;
            // IsInProgress must be set before SetStatus runs, because SetStatus branches on it
            // first.
            IsInProgress = boardResult.Level != B3I_ContractLevel.Pass && boardResult.IsDeleted == false;
            SetStatus(boardResult);
        }

        public string SectionLetters { get; set; }

        public int RoundNumber { get; set; }

        public int TableLabel { get; set; }

        public int BoardNumber { get; set; }

        public BridgeContract Contract { get; set; }

        public BoardOnTableInRoundStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public decimal? MatchScore { get; set; }

        public bool HasHandrecords { get; set; }

        /// <summary>
        /// Excludes the Accepted bit because the HasUnlikelyContract bits are also contained in
        /// UnlikelyContractAccepted. An accepted unlikely contract therefore reports false here and
        /// true from HasAcceptedUnlikelyContract.
        /// </summary>
        public bool HasUnlikelyContract => (Status.HasFlag(BoardOnTableInRoundStatus.HasUnlikelyContract) &&
                                            !Status.HasFlag(BoardOnTableInRoundStatus.Accepted));

        public bool HasAcceptedUnlikelyContract => Status.HasFlag(BoardOnTableInRoundStatus.UnlikelyContractAccepted);

        public bool HasSwitchedContract => Status.HasFlag(BoardOnTableInRoundStatus.IsSwitched);

        public bool IsInProgress { get; set; }

        public bool IsToBePlayed { get; }

        /// <summary>
        /// Any status without the IsComplete bit counts as awaiting a score. NotStarted (2) lacks
        /// it, while each composite special case carries it and counts as played.
        /// </summary>
        public bool AwaitingScore => !Status.HasFlag(BoardOnTableInRoundStatus.IsComplete);
        public bool HasBeenPlayed => !AwaitingScore;

        public bool IsCancelled => Status.HasFlag(BoardOnTableInRoundStatus.HasBeenCancelled);
        public bool NotPlayed => Status.HasFlag(BoardOnTableInRoundStatus.HasNotBeenPlayed);

        public bool IsAbsent => Status.HasFlag(BoardOnTableInRoundStatus.Absent);
        public bool NotScheduled => Status.HasFlag(BoardOnTableInRoundStatus.NotScheduled);

        public bool HasAdjustedResult { get; set; }
        public bool HasArtificialAdjustedResult { get; set; }

        public BoardResultModel BoardResult => _boardResult;

        /// <summary>
        /// Branch order decides which single status wins when several conditions hold: not in
        /// progress first, then not played, suspicious, allayed, pair switch, and plain complete
        /// last. A result that is both suspicious and pair-switched is marked HasUnlikelyContract
        /// only, so HasSwitchedContract is false. For example, Level NotPlayed on a live result
        /// gives HasNotBeenPlayed (64|8|4 = 76), so NotPlayed and HasBeenPlayed are both true.
        /// </summary>
        private void SetStatus(BoardResultModel boardResult)
        {
            if (boardResult == null)
                return;

            // A deleted result lands here even if it has a level, so it reads as not started.
            if (IsInProgress == false)
            {
                Status = BoardOnTableInRoundStatus.NotStarted;
            }
            else if (boardResult.Level == B3I_ContractLevel.NotPlayed)
            {
                Status = BoardOnTableInRoundStatus.HasNotBeenPlayed;
            }
            else if (boardResult.Level == B3I_ContractLevel.Pass)
            {
                Status = BoardOnTableInRoundStatus.NotStarted;
            }
            else if (boardResult.HasSuspiciousResult)
            {
                Status = BoardOnTableInRoundStatus.HasUnlikelyContract;
            }
            else if (boardResult.HasSuspicionBeenAllayed)
            {
                Status = BoardOnTableInRoundStatus.UnlikelyContractAccepted;
            }
            else if (boardResult.PairSwitch)
            {
                Status = BoardOnTableInRoundStatus.IsSwitched;
            }
            else
            {
                Status = BoardOnTableInRoundStatus.IsComplete;
            }
        }

        /// <summary>
        /// Combines the same four values that Equals compares, so equal objects hash alike. These
        /// properties are settable, so changing one while the object is in a HashSet or used as a
        /// dictionary key leaves it stored under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 23;
            hash = hash * 31 + BoardNumber;
            hash = hash * 31 + TableLabel;
            hash = hash * 31 + RoundNumber;
            hash = hash * 31 + SectionLetters.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BoardResultOnTableInRound);
        }

        public bool Equals(BoardResultOnTableInRound other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Contract, Status and score are ignored. SectionLetters is compared with string ==,
            // which is ordinal and case-sensitive.
            return (BoardNumber == other.BoardNumber &&
                    TableLabel == other.TableLabel && RoundNumber == other.RoundNumber &&
                    SectionLetters == other.SectionLetters);
        }

        /// <summary>
        /// ReferenceEquals first makes two nulls equal. A null left with a non-null right is
        /// unequal, and otherwise Equals handles a null right.
        /// </summary>
        public static bool operator ==(BoardResultOnTableInRound left, BoardResultOnTableInRound right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (left is null)
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(BoardResultOnTableInRound left, BoardResultOnTableInRound right)
        {
            if (ReferenceEquals(left, right))
                return false;
            if (left is null)
                return true;
            return !left.Equals(right);
        }
    }
}
