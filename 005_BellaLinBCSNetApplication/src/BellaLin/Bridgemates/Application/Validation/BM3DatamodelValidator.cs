/*
 * Checks an event data model against the limits of a target scoring device and reports the first
 * limit that is broken. The constructor fills the nullable limit fields only for the Bridgemate II
 * target; for any other target they stay null, and every limit check then passes. Validate runs
 * the checks in a fixed order: section count, tables per section, table numbers, pair numbers,
 * boards, then the highest round. It stops at the first failure. Each helper records its code in
 * one shared result object, and the helper or Validate writes the message before that same object
 * is returned.
 */
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.SpecialTypes;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Linq;
using Properties = BellaLin.BCS.Net.Application.Common.Properties;

namespace BellaLin.Bridgemates.Application.Validation
{
	/// <summary>
	/// Outcome of one validation: a code from ValidationResultCode plus a user-readable message
	/// formatted from a resource string.
	/// </summary>
	public class ValidationResult
	{
		public ValidationResultCode ResultCode;
		public string Descripion;
	}

	/// <summary>
	/// Validates the bm3 model object if it is within the limits of the
	/// target device.
	/// </summary>
	public class BM3DatamodelValidator
	{
		/// <summary>
		/// Maps each validation target to the device name that is inserted into the messages. The
		/// private constructor forces use of Instance, which creates the single object on first
		/// access.
		/// </summary>
		private class ValidationTargetDescriptor : EnumDescriptor<ValidationTarget>
		{
			protected static ValidationTargetDescriptor _instance;

			public static ValidationTargetDescriptor Instance
			{
				get
				{
					if (_instance == null)
					{
						_instance = new ValidationTargetDescriptor();
					}
					return _instance;
				}
			}

			private ValidationTargetDescriptor()
			{ }

			protected override void FillDescriptions()
			{
				ItemDictionary.AddOrUpdate(ValidationTarget.Bridgemate2, "Bridgemate II");
				ItemDictionary.AddOrUpdate(ValidationTarget.Bridgemate3, "Bridgemate III");
				// An unset target maps to an empty name, so messages for it show no device name.
				ItemDictionary.AddOrUpdate(ValidationTarget.NotSetOrDefault, "");
			}
		}


		/// <summary>
		/// Bridgemate II limits. The constructor copies them into the nullable fields only when
		/// that target is chosen.
		/// </summary>
		private const int BMII_MaxSections = 78;
		private const int BMII_MaxNumberOfTables = 256;
		private const int BMII_MinTableNumber = 1;
		private const int BMII_MaxTableNumber = 4095;
		private const int BMII_MinPairNumber = 1;
		private const int BMII_MaxPairNumber = 4095;

		private const int BMII_MinBoardNumber = 1;
		private const int BMII_MaxBoardNumber = 127;
		private const int BMII_MaxBoardsPerRound = 54;

		private const int BMII_MaxRounds = 255;

		private const int BMII_MaxBoardsRoundsCombination = 256;

		private ValidationTarget _target;
		private ModelBasedEventData _bm3DataModel;
		private ValidationResult _validationResult;
		/// <summary>
		/// Device name from ValidationTargetDescriptor that is inserted into every message.
		/// </summary>
		public string _targetDescription;



		/// <summary>
		/// Active limits for the chosen target. Null means there is no limit of that kind.
		/// </summary>
		private int? _maxSections;
		private int? _maxNumberOfTables;
		private int? _minTableNumber;
		private int? _maxTableNumber;
		private int? _minPairNumber;
		private int? _maxPairNumber;
		private int? _minBoardNumber;
		private int? _maxBoardNumber;
		private int? _maxBoardsPerRound;
		private int? _maxRounds;

		private int? _maxBoardsRoundsCombination;

		public BM3DatamodelValidator(ModelBasedEventData bm3DataModel, ValidationTarget target)
		{
			_target = target;
			_targetDescription = ValidationTargetDescriptor.Instance.GetDescription(_target, "");
			_bm3DataModel = bm3DataModel;
			if (_target == ValidationTarget.Bridgemate2)
			{
				_maxSections = BMII_MaxSections;
				_maxNumberOfTables = BMII_MaxNumberOfTables;
				_minTableNumber = BMII_MinTableNumber;
				_maxTableNumber = BMII_MaxTableNumber;
				_minPairNumber = BMII_MinPairNumber;
				_maxPairNumber = BMII_MaxPairNumber;
				_minBoardNumber = BMII_MinBoardNumber;
				_maxBoardNumber = BMII_MaxBoardNumber;
				_maxBoardsPerRound = BMII_MaxBoardsPerRound;
				_maxRounds = BMII_MaxRounds;
				_maxBoardsRoundsCombination = BMII_MaxBoardsRoundsCombination;
			}

			// Each validator has one result object. Every Validate call writes into this same
			// instance and returns it.
			_validationResult = new ValidationResult();

		}

		/// <summary>
		/// Uses lifted addition. For example, 20 rounds plus 240 boards gives 260, which is above
		/// the combined limit of 256, so the method returns true. A null input, or no combined
		/// limit, gives false.
		/// </summary>
		private bool TooMuchRoundsAndBoards(int? numberOfRounds, int? totalNumberOfBoards)
		{
			if (numberOfRounds.HasValue && totalNumberOfBoards.HasValue)
			{
				int? numberOfRoundsAndBoards = numberOfRounds + totalNumberOfBoards;
				if (numberOfRoundsAndBoards > _maxBoardsRoundsCombination)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Unlike the other helpers, this one also writes the message, because it needs only the
		/// count and the limit.
		/// </summary>
		private bool TooMuchSections(int numberOfSections)
		{
			if (_maxSections.HasValue)
			{
				if (numberOfSections > _maxSections)
				{
					_validationResult.ResultCode = ValidationResultCode.TooMuchSections;
					_validationResult.Descripion = string.Format(Properties.Resources.NumberOfSectionsExceedsMaximum,
						numberOfSections, _maxSections, _targetDescription);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets only the code. Validate adds the message, which also names the section letter.
		/// </summary>
		private bool TooMuchTables(int numberOfTables)
		{
			if (_maxNumberOfTables.HasValue)
			{
				if (numberOfTables > _maxNumberOfTables)
				{
					_validationResult.ResultCode = ValidationResultCode.TooMuchTables;
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// The maximum is checked before the minimum, and each sets its own code so the caller can
		/// pick the matching message. With Bridgemate II limits, table 0 gives
		/// TablenumberBelowMinimum and table 5000 gives TablenumberAboveMaximum.
		/// </summary>
		private bool TableNumberOutOfRange(int tableNumber)
		{
			if (_maxTableNumber.HasValue)
			{
				if (tableNumber > _maxTableNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.TablenumberAboveMaximum;
					return true;
				}
			}
			if (_minTableNumber.HasValue)
			{
				if (tableNumber < _minTableNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.TablenumberBelowMinimum;
					return true;
				}
			}
			return false;
		}

		private bool BoardNumberOutOfRange(int boardNumber)
		{
			if (_maxBoardNumber.HasValue)
			{
				if (boardNumber > _maxBoardNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.BoardnumberAboveMaximum;
					return true;
				}
			}
			if (_minBoardNumber.HasValue)
			{
				if (boardNumber < _minBoardNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.BoardnumberBelowMinimum;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the offending number, or 0 when it is within range. Null and 0 count as no pair
		/// assigned and are never reported.
		/// </summary>
		private int OutOfRangePairNumber(int? pairNumber)
		{
			if (pairNumber==null || pairNumber==0)
			{
				return 0;
			}
			if (_maxPairNumber.HasValue)
			{
				if (pairNumber > _maxPairNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.PairnumberAboveMaximum;
					return pairNumber.Value;
				}
			}
			if (_minPairNumber.HasValue)
			{
				if (pairNumber < _minPairNumber)
				{
					_validationResult.ResultCode = ValidationResultCode.PairnumberBelowMinimum;
					return pairNumber.Value;
				}
			}
			return 0;
		}

		private bool NumberOfBoardsPerRoundOutOfRange(int numberOfBoardsPerRound)
		{
			if (_maxBoardsPerRound.HasValue)
			{
				if (numberOfBoardsPerRound > _maxBoardsPerRound)
				{
					_validationResult.ResultCode = ValidationResultCode.NumberOfBoardsPerRoundAboveMaximum;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Validates the model object and returns the result
		/// </summary>
		/// <remarks>This object is stopped after the first
		/// validation error is found.</remarks>
		public ValidationResult Validate()
		{
			IEnumerable<SectionModel> sections = _bm3DataModel.GetSections();
			if (TooMuchSections(sections.Count()))
			{
				return _validationResult;
			}

			foreach (SectionModel section in sections)
			{
				// Tables are counted per section, so the limit applies to each section separately
				// and not to the event total.
				if (TooMuchTables(section.Tables.Count()))
				{
					_validationResult.Descripion = string.Format(Properties.Resources.NumberOfTablesExceedsMaximum,
						section.SectionLetterId, section.Tables.Count(), _maxNumberOfTables, _targetDescription);
					return _validationResult;
				}
			}

			foreach (BridgeTableModel table in _bm3DataModel.GetTables())
			{
				if (TableNumberOutOfRange(table.TableNumberId))
				{
					if (_validationResult.ResultCode == ValidationResultCode.TablenumberAboveMaximum)
					{
						_validationResult.Descripion = string.Format(Properties.Resources.TablenumberExceedsMaximum, 
							table.SectionLetterId + table.TableNumberId.ToString(), _targetDescription, _maxTableNumber);
					}
					else
					{
						_validationResult.Descripion = string.Format(Properties.Resources.TablenumberExceedsMinimum, 
							table.SectionLetterId + table.TableNumberId.ToString(), _targetDescription, _minTableNumber);
					}
					return _validationResult;
				}
			}

			if (PairNumbersOutOfRange())
			{
				return _validationResult;
			}

			if (BoardValuesOutOfRange())
			{
				return _validationResult;
			}

			// Uses the highest RoundId, not the number of rounds. For example, round ids 1 to 300
			// give 300, which is above 255. When the limit is null, the lifted comparison is false
			// and the check passes.
			int  maxRounds = _bm3DataModel.GetRounds().Select(r => r.RoundId).Max();
			if (maxRounds > _maxRounds)
			{
				_validationResult.ResultCode = ValidationResultCode.RoundsAboveMaximum;
				_validationResult.Descripion = string.Format(Properties.Resources.RoundNumberExceedsMaximum,
					maxRounds, _targetDescription, _maxRounds);
				return _validationResult;
			}

			// Reached only when every earlier check has passed.
			_validationResult.ResultCode = ValidationResultCode.NoError;
			return _validationResult;
		}

		/// <summary>
		/// Tries North-South, then East-West, and for individual movements also North, South, East
		/// and West. It stops at the first nonzero return. The result code then selects the
		/// message, which prefixes the section letter to the number, for example "A4096".
		/// </summary>
		private bool PairNumbersOutOfRange()
		{
			foreach (MovementModel movement in _bm3DataModel.GetMovements())
			{
				int pairNumber = 0;

				pairNumber = OutOfRangePairNumber(movement.PairNorthSouth);
				if (pairNumber == 0)
				{
					pairNumber = OutOfRangePairNumber(movement.PairEastWest);

					if (pairNumber == 0 && movement.IsIndividual())
					{
						pairNumber = OutOfRangePairNumber(movement.North);
						if (pairNumber == 0)
						{
							pairNumber = OutOfRangePairNumber(movement.South);
							if (pairNumber == 0)
							{
								pairNumber = OutOfRangePairNumber(movement.East);
								if (pairNumber == 0)
								{
									pairNumber = OutOfRangePairNumber(movement.West);
								}
							}
						}
					}

				}

				if (_validationResult.ResultCode == ValidationResultCode.PairnumberAboveMaximum)
				{
					_validationResult.Descripion = string.Format(Properties.Resources.PairnumberExceedsMaximum,
						movement.SectionLetterId + pairNumber.ToString(), _targetDescription, _maxPairNumber);
					return true;
				}
				if (_validationResult.ResultCode == ValidationResultCode.PairnumberBelowMinimum)
				{
					_validationResult.Descripion = string.Format(Properties.Resources.PairnumberExceedsMinimum,
						movement.SectionLetterId + pairNumber.ToString(), _targetDescription, _minPairNumber);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For each board model, first compares the count of its board ids with the per-round limit
		/// (60 is above 54 and fails). It then checks each id against the 1 to 127 range.
		/// </summary>
		private bool BoardValuesOutOfRange()
		{
			foreach (BoardModel board in _bm3DataModel.GetBoards())
			{
				int numberOfBoardsPerRound = board.BoardIds.Count();
				if (NumberOfBoardsPerRoundOutOfRange(numberOfBoardsPerRound))
				{
					_validationResult.Descripion = string.Format(Properties.Resources.NumberOfBoardsPerRoundExceedsMaximum,
						numberOfBoardsPerRound, _targetDescription, _maxBoardsPerRound);
					return true;
				}
				foreach (int boardNumber in board.BoardIds)
				{
					if (BoardNumberOutOfRange(boardNumber))
					{
						if (_validationResult.ResultCode == ValidationResultCode.BoardnumberAboveMaximum)
						{
							_validationResult.Descripion = string.Format(Properties.Resources.BoardnumberExceedsMaximum,
								board.SectionLetterId + boardNumber.ToString(), _targetDescription, _maxBoardNumber);
						}
						else
						{
							_validationResult.Descripion = string.Format(Properties.Resources.BoardnumberExceedsMinimum,
								board.SectionLetterId + boardNumber.ToString(), _targetDescription, _minBoardNumber);
						}
						return true;
					}
				}
			}

			return false;
		}

	}
}
