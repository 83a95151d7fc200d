/*
 * Holds the per-round results of one board in a scoring group and gives two orderings of them.
 * SortedResults is a fresh LINQ ordering chosen by SortByMatchScore, while the SortBy methods
 * reorder the Results collection itself and flip a stored direction on each call. Create builds
 * the instance and points each result's Scoringsheet back at it. Setters raise PropertyChanged,
 * and all but IsSelectedBoard, Results and ResultsSource skip the notification when the value is
 * unchanged.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace BellaLin.BCS.UI.Viewmodels {
	public class ObservableBoardInScoringGroup : NotifyingObject {
		private string _sectionLetters;
		private int _tableNumber;
		private bool _isSelectedBoard;
		private bool _sortByMatchScore;
		private RangeObservableCollection<ObservableBoardInRound> _results;
		private ObservableBoardInRound _selectedResult;
		private CollectionViewSource _resultsSource;
		private ListSortDirection _roundSortDirection;
		private ListSortDirection _tableSortDirection;
		private ListSortDirection _nsSortDirection;
		private ListSortDirection _ewSortDirection;
		private ListSortDirection _contractSortDirection;
		/// <summary>
		/// Directions start at Ascending, the enum's default, except this one, so the first
		/// point-score sort puts the highest score first.
		/// </summary>
		private ListSortDirection _pointScoreSortDirection = ListSortDirection.Descending;

		/// <summary>
		/// The constructor is protected, so instances come from here, where the back reference on
		/// every result is set after the collection is built.
		/// </summary>
		public static ObservableBoardInScoringGroup Create(string scoringGroupName, int boardNumber, IEnumerable<ObservableBoardInRound> results, bool supportsPairNames) {
			ObservableBoardInScoringGroup observableBoard = new ObservableBoardInScoringGroup(scoringGroupName, boardNumber, results, supportsPairNames);
			foreach (ObservableBoardInRound observableBoardInRound in observableBoard.Results) {
				observableBoardInRound.Scoringsheet = observableBoard;
			}
			return observableBoard;
		}
		protected ObservableBoardInScoringGroup(string scoringGroupName, int boardNumber, IEnumerable<ObservableBoardInRound> results, bool supportsPairNames) {
			ScoringGroupName = scoringGroupName;
			BoardNumber = boardNumber;
			Results = new RangeObservableCollection<ObservableBoardInRound>(results);
			((System.Collections.ObjectModel.ObservableCollection<ObservableBoardInRound> )Results).CollectionChanged += (_,_)=>OnPropertyChanged(nameof(SortedResults));
			ResultsSource = new Microsoft.UI.Xaml.Data.CollectionViewSource() { Source = Results };
			SupportsPairNames = supportsPairNames;
		}

		public string ScoringGroupName {
			get => _sectionLetters;
			set {
				if (value == _sectionLetters) {
					return;
				}
				_sectionLetters = value;
				OnPropertyChanged(nameof(ScoringGroupName));
			}
		}
		public int BoardNumber {
			get => _tableNumber;
			set {
				if (value == _tableNumber) {
					return;
				}
				_tableNumber = value;
				OnPropertyChanged(nameof(BoardNumber));
			}
		}
		public bool SupportsPairNames { get; }

		/// <summary>
		/// Unlike the other setters, this raises PropertyChanged even when the value is unchanged.
		/// </summary>
		public bool IsSelectedBoard {
			get => _isSelectedBoard;
			set {
				_isSelectedBoard = value;
				OnPropertyChanged(nameof(IsSelectedBoard));
			}
		}

		public string MatchScoreHeader {
			get {
				// The first result that has a match score decides the header. If no result has
				// one, or its type is Matchpoint, the header is "%", otherwise "IMP".
				MatchScoreLight? matchScore = Results.Select(r => r.NorthSouthMatchScore).FirstOrDefault(ms => ms.HasValue);

				if (matchScore is null || matchScore.Value.ScoringType == BM3Infrastructure.Enums.ScoringTypes.Matchpoint)
					return "%";
				else
					return "IMP";
			}
		}

		public bool SortByMatchScore {
			get => _sortByMatchScore;
			set {
				if (_sortByMatchScore == value)
					return;
				_sortByMatchScore = value;
				OnPropertyChanged(nameof(SortByMatchScore));
				OnPropertyChanged(nameof(SortedResults));
			}
		}

		/// <summary>
		/// Each read builds a new deferred query over Results, so it reflects the current contents
		/// when enumerated.
		/// </summary>
		public IEnumerable<ObservableBoardInRound> SortedResults {
			get {
				if (!_sortByMatchScore)
					return Results.OrderBy(r => r.RoundNumber).ThenBy(r => r.TableNumber).ThenBy(r => r.SectionLetters, StringComparer.OrdinalIgnoreCase);
				else
					return
					Results.OrderByDescending(r => r.NorthSouthMatchScore?.MatchScore ?? -1.0m);
			}
		}

		public RangeObservableCollection<ObservableBoardInRound> Results {
			get => _results;
			set {
				_results = value;
				OnPropertyChanged(nameof(Results));
			}
		}

		public ObservableBoardInRound SelectedResult {
			get {
				return _selectedResult;
			}
			set {
				if (value == _selectedResult) {
					return;
				}
				_selectedResult = value;
				OnPropertyChanged(nameof(SelectedResult));
			}
		}

		public CollectionViewSource ResultsSource {
			get => _resultsSource;
			set {
				_resultsSource = value;
				OnPropertyChanged(nameof(ResultsSource));
			}
		}

		public void SortByRound() => Sort((x, y) => x.RoundNumber.CompareTo(y.RoundNumber), ref _roundSortDirection);

		public void SortByTable() => Sort(CompareByTableLabel, ref _tableSortDirection);

		private int CompareByTableLabel(ObservableBoardInRound x, ObservableBoardInRound y) {
			int retval = x.TableNumber.CompareTo(y.TableNumber);
			if (retval != 0)
				return retval;
			return x.SectionLetters.CompareTo(y.SectionLetters);
		}

		private void Sort(Comparison<ObservableBoardInRound> comparison, ref ListSortDirection direction) {
			// Swapping the arguments reverses the order without a second comparer.
			Comparison<ObservableBoardInRound> comparisonDesc = new Comparison<ObservableBoardInRound>((x, y) => comparison(y, x));
			// The sort runs on a copy, and Results is then brought into that order by moves.
			var list = _results.ToList();
			if (direction == ListSortDirection.Ascending)
				list.Sort(comparison);
			else
				list.Sort(comparisonDesc);

			// The existing collection is reordered in place, so the CollectionChanged handler from
			// the constructor and ResultsSource keep following it.
			for (int i = 0; i < list.Count; i++) {
				// Positions before i already hold their final items, so each item is found at i or
				// later. For example, [C,A,B] sorted to [A,B,C] moves A from 1 to 0, giving
				// [A,C,B], then B from 2 to 1.
				int oldIndex = _results.IndexOf(list[i]);
				if (oldIndex != i)
					_results.Move(oldIndex, i);
			}

			// Flipping the field passed by ref means the next call on the same column reverses the
			// order.
			if (direction == ListSortDirection.Descending)
				direction = ListSortDirection.Ascending;
			else
				direction = ListSortDirection.Descending;
		}
		public void SortByNorthSouthPair() => Sort(CompareByNorthSouthPairLabel, ref _nsSortDirection);
		private int CompareByNorthSouthPairLabel(ObservableBoardInRound x, ObservableBoardInRound y) {
			int retval = x.PairNorthSouth.CompareTo(y.PairNorthSouth);
			if (retval != 0)
				return retval;
			return x.SectionLetters.CompareTo(y.SectionLetters);
		}
		public void SortByEastWestPair() => Sort(CompareByEastWestPairLabel, ref _ewSortDirection);
		private int CompareByEastWestPairLabel(ObservableBoardInRound x, ObservableBoardInRound y) {
			int retval = x.PairEastWest.CompareTo(y.PairEastWest);
			if (retval != 0)
				return retval;
			return x.SectionLetters.CompareTo(y.SectionLetters);
		}
		public void SortByContract() => Sort(CompareByContract, ref _contractSortDirection);

		private int CompareByContract(ObservableBoardInRound x, ObservableBoardInRound y) {
			// A null contract counts as level, denomination and tricks made of 0, so such results
			// sort before any real contract when ascending. Ties on level fall to denomination,
			// then to tricks made.
			int retval = (x.Contract?.Level ?? 0).CompareTo(y.Contract?.Level ?? 0);
			if (retval != 0) return retval;
			retval = (int)(x.Contract?.Denomination ?? 0).CompareTo(y.Contract?.Denomination ?? 0);
			if (retval != 0) return retval;
			return (int)(x.Contract?.TricksMade ?? 0).CompareTo(y.Contract?.TricksMade ?? 0);
		}

		/// <summary>
		/// Orders by the north-south score and, because of its initial direction, starts
		/// descending.
		/// </summary>
		public void SortByPointScore() => Sort((x,y) => x.NorthSouthScore.CompareTo(y.NorthSouthScore), ref _pointScoreSortDirection);
	}
}
