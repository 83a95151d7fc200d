/*
 * Pushes local scoring data to the cloud app server, one session at a time, for every session
 * marked ShowInApp. Both update methods request server access before their try block and release
 * it in the finally. They turn timeouts, failed uploads and exceptions into the (server type,
 * result code, message) tuple used by the base communicator. Board results are deduplicated and
 * converted section by section, while match-score percentages are built only for sections with a
 * non-zero highest top. The first failed upload ends the loop, so sessions after it are not sent.
 * Participation updates flatten the movements' player numbers and hand them on with the section
 * mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.BCS.App.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.App
{
	/// <summary>
	/// BCS / Bridgemate Cloud Server Cummunicator.
	/// </summary>
	/// <seealso cref="BellaLin.Bridgemate3.Infrastructure.Common.BridgemateServerCommunicator" />
	/// <seealso cref="BellaLin.BCS.App.Interfaces.IManageOnlineEvents" />
	public partial class BridgemateCloudServerCommunicator
		: BridgemateServerCommunicator, IServerCommunication, IManageOnlineEvents
	{

		/// <summary>
		/// Unregister from Bridgemate Server Connector
		/// </summary>
		/// <returns></returns>
		public override async Task<(BridgemateServerType, ResultCode, string)> UnregisterServer()
		{
			// Returns the not-implemented response for this server type without contacting any
			// server.
			return NotImplementedResponse(ServerType, nameof(UnregisterServer));
		}

		/// <summary>
		/// Updates the BoardMatchscores asynchronous (MP and IMP calculated scores).
		/// </summary>
		/// <param name="newBoardMatchScores"></param>
		/// <param name="highestTopAndWinnersPerSection"></param>
		/// <returns></returns>
		public override async Task<(BridgemateServerType, ResultCode, string)> UpdateBoardMatchscores(IEnumerable<DomainCalculatableBoardResult> newBoardMatchScores, Dictionary<string, (int, WinnersType)> highestTopAndWinnersPerSection)
		{
			// A null input logs a blank count; the ToList call below then throws inside the try
			// and is reported as an external error.
			DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateBoardMatchscores)}; {newBoardMatchScores?.Count()} scores");

			// Access is requested before the try, so the finally releases only access that was granted.
			if (!await GetServerAccessAsync())
			{
				return TimeOutResponse(ServerType, nameof(UpdateBoardMatchscores));
			}
			try
			{
				// Materialised once because the list is filtered again for every section of every
				// session.
				List<DomainCalculatableBoardResult> scores = newBoardMatchScores.ToList();
				// An empty input succeeds without reading any sessions or uploading anything.
				if (!scores.Any())
				{
					return SuccessResponse(ServerType, nameof(UpdateBoardMatchscores));
				}
				// Sessions not marked ShowInApp are never uploaded.
				List<SessionModel> shownSessions = DataReader

					.GetSessionsWithSections()

					.Where(evt => evt.ShowInApp)

					.ToList();
				foreach (SessionModel session in shownSessions)
				{

					// Grouping by ScoringGroupId only orders the visit; every section of the
					// session is still examined.
					IEnumerable<IGrouping<int, SectionModel>> activeScoringGroupSectionIds
											= session
					.Sections
					.GroupBy(s => s.ScoringGroupId)
					;
					List<BoardPercentage> boardPercentages = new();
					foreach (IGrouping<int, SectionModel> group in activeScoringGroupSectionIds)
					{
						foreach (SectionModel section in group)
						{
							// A section whose entry in the dictionary has a highest top of 0 adds
							// no percentages.
							if (highestTopAndWinnersPerSection
								.SafeGet(section.SectionLetterId).Item1
								!= 0)
							{
								IEnumerable<DomainCalculatableBoardResult> sectBResults
								= scores
								.Where(br => br.SectionLetters == section.SectionLetterId)
								;
								int number = SectionModelMapping
								.ConvertToSectionNumber(section.SectionLetterId);
								WinnersType winnersType = section.Winners;

								// The converter receives the whole per-section dictionary, not
								// just this section's entry.
								boardPercentages.AddRange(
									AppConvert.ConvertToAppBoardPercentages(
										sectBResults
										, highestTopAndWinnersPerSection
									)
								);

							}
						}
					}


					// A session with no percentages is skipped, so nothing is uploaded for it.
					if (boardPercentages.Any())
					{
						(bool uploaded, string message) = UploadBoardPercentagesToAppServer(GetId(session.SessionGuid), boardPercentages);

						// A failure returns at once; sessions uploaded before it stay uploaded and
						// later sessions are not attempted.
						if (uploaded == false)
						{
							return InternalErrorResponse(ServerType, message, ResultCode.InternalServerError, nameof(UpdateBoardMatchscores));
						}
					}
				}
				return SuccessResponse(ServerType, nameof(UpdateBoardMatchscores));
			}
			catch (Exception ex)
			{
				// Any exception, whether from reading sessions, converting or uploading, becomes
				// an external error, and the finally still releases access.
				return ExternalErrorResponse(ServerType, ex, nameof(UpdateBoardMatchscores));
			}
			finally
			{
				ReleaseServerAccess();
			}
		}

		/// <summary>
		/// Updates the board results asynchronous.
		/// </summary>
		/// <param name="newBoardResults">The new board results.</param>
		/// <returns></returns>
		public override async Task<(BridgemateServerType, ResultCode, string)> UpdateBoardResultsAsync(List<TwinnedBoardResult> newBoardResults)
		{
			// Deleted results are removed before the empty check, so a list holding only deleted
			// results gets the ServiceProblem reply without waiting for server access.
			newBoardResults = newBoardResults.Where(br => !br.IsDeleted).ToList();
			DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateBoardResultsAsync)};"
			                  + $" {newBoardResults?.Count} boardResults");

			if (!newBoardResults.Any())
			{
				// Unlike match scores, empty input is reported as ServiceProblem rather than
				// success.
				return new ValueTuple<BridgemateServerType, ResultCode, string>(BridgemateServerType.BcsApp, ResultCode.ServiceProblem, "No results were passed.");
			}

			// Access is requested outside the try so that a timeout does not release access that
			// was never granted.
			if (!await GetServerAccessAsync())
			{
				return TimeOutResponse(ServerType, nameof(UpdateBoardResultsAsync));
			}
			try
			{
				// Keeps the first result per section, table, round and board; for example, two
				// results for section A, table 3, round 2, board 5 leave only the earlier one in
				// input order.
				List<TwinnedBoardResult> boards = newBoardResults.GroupBy(br => new
				{
					br.SectionLetters
					, br.TableNumber
					, br.RoundNumber
					, br.BoardNumber
				})
				.Select(gr => gr.ToList().First())
				.ToList();

				List<SessionModel> shownSessions = DataReader
					.GetSessionsWithSections()

					.Where(evt => evt.ShowInApp)

					.ToList();
				foreach (SessionModel session in shownSessions)
				{
					SectionListModel sections = session.Sections;
					List<boardresult> appResults = new();
					foreach (SectionModel section in sections)
					{
						// Results whose section letter matches no section of a shown session are
						// never uploaded.
						IEnumerable<TwinnedBoardResult> sectBResults = boards.Where(br => br.SectionLetters == section.SectionLetterId);
						int number = SectionModelMapping.ConvertToSectionNumber(section.SectionLetterId);
						// The section's number and Winners setting are passed so the converter can
						// label each result.
						appResults.AddRange(AppConvert.ConvertToAppBoardResults(sectBResults, number, section.Winners));
					}
					if (appResults.Any())
					{
						(bool uploaded, string message) = await UploadBoardResultsToAppServer(true, GetId(session.SessionGuid), appResults);
						// The first failed session upload ends the method with an internal error;
						// later sessions are not sent.
						if (uploaded == false)
						{
							return InternalErrorResponse(ServerType, message, ResultCode.InternalServerError, nameof(UpdateBoardResultsAsync));
						}

					}
				}
				return SuccessResponse(ServerType, nameof(UpdateBoardResultsAsync));
			}
			catch (Exception ex)
			{
				return ExternalErrorResponse(ServerType, ex, nameof(UpdateBoardResultsAsync));
			}
			finally
			{
				ReleaseServerAccess();
			}
		}

		/// <summary>
		/// Uploads the participations of the given movements asynchronous.
		/// </summary>
		/// <param name="movements">The movements holding the participations.</param>
		/// <param name="sectionMapping">The section mapping.</param>
		/// <returns></returns>
		public async Task<(BridgemateServerType, ResultCode, string)> UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping)
		{
			DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateParticipationsAsync)}");
			// Flattens every participation of every movement; for example, movements with 3 and 4
			// participations yield 7 player numbers.
			return await UploadPairsHoldingAsync(movements.SelectMany(movement => movement.Participations).Select(participation => participation.PlayerNumberId), sectionMapping);
		}
	}
}
