namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2606")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal partial class XamlTypeInfoProvider
    {
        private void set_268_ObservableTable_ShowExpanded(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableTable that = (global::BellaLin.BCS.UI.Viewmodels.ObservableTable)instance;
            that.ShowExpanded = (bool)Value;
        }
        private object get_269_ObservableTable_ProcessResultsCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableTable that = (global::BellaLin.BCS.UI.Viewmodels.ObservableTable)instance;
            return that.ProcessResultsCommand;
        }
        private void set_269_ObservableTable_ProcessResultsCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableTable that = (global::BellaLin.BCS.UI.Viewmodels.ObservableTable)instance;
            that.ProcessResultsCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_270_ObservableSection_Boards(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.Boards;
        }
        private object get_271_ObservableSection_SelectedTable(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.SelectedTable;
        }
        private void set_271_ObservableSection_SelectedTable(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.SelectedTable = (global::BellaLin.BCS.UI.Viewmodels.ObservableTable)Value;
        }
        private object get_272_ObservableSection_IsOverviewSelected(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.IsOverviewSelected;
        }
        private void set_272_ObservableSection_IsOverviewSelected(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.IsOverviewSelected = (bool)Value;
        }
        private object get_273_ObservableSection_IsParticipantSectionSelected(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.IsParticipantSectionSelected;
        }
        private void set_273_ObservableSection_IsParticipantSectionSelected(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.IsParticipantSectionSelected = (bool)Value;
        }
        private object get_274_ObservableSection_Pairs(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.Pairs;
        }
        private void set_274_ObservableSection_Pairs(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.Pairs = (global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>)Value;
        }
        private object get_275_ObservablePair_SectionLetters(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.SectionLetters;
        }
        private object get_276_ObservablePair_PairNumber(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.PairNumber;
        }
        private object get_277_ObservablePair_PairNumberDisplay(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.PairNumberDisplay;
        }
        private object get_278_ObservablePair_ContestantKind(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.ContestantKind;
        }
        private void set_278_ObservablePair_ContestantKind(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            that.ContestantKind = (string)Value;
        }
        private object get_279_ObservablePair_PairDirection(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.PairDirection;
        }
        private object get_280_ObservablePair_NorthOrEastPlayer(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.NorthOrEastPlayer;
        }
        private object get_281_ObservablePair_SouthOrWestPlayer(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.SouthOrWestPlayer;
        }
        private object get_282_ObservablePair_StartingTable(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.StartingTable;
        }
        private object get_283_ObservablePair_StartingDirection(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.StartingDirection;
        }
        private object get_284_ObservablePair_StartingDirectionDescription(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.StartingDirectionDescription;
        }
        private object get_285_ObservablePair_Rank(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.Rank;
        }
        private object get_286_ObservablePair_PairNumberSortOrder(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.PairNumberSortOrder;
        }
        private object get_287_ObservablePair_HasSharedRank(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.HasSharedRank;
        }
        private object get_288_ObservablePair_NumberOfBoards(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.NumberOfBoards;
        }
        private object get_289_ObservablePair_MatchScore(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.MatchScore;
        }
        private void set_289_ObservablePair_MatchScore(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            that.MatchScore = (global::BellaLin.Bridgemate3.Infrastructure.Helpers.MatchScoreLight)Value;
        }
        private object get_290_ObservablePair_MatchScoreDescription(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.MatchScoreDescription;
        }
        private void set_290_ObservablePair_MatchScoreDescription(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            that.MatchScoreDescription = (string)Value;
        }
        private object get_291_ObservablePair_ScoringType(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.ScoringType;
        }
        private void set_291_ObservablePair_ScoringType(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            that.ScoringType = (global::BM3Infrastructure.Enums.ScoringTypes)Value;
        }
        private object get_292_ObservablePair_Movements(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.Movements;
        }
        private object get_293_MovementModel_SectionLetterId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.SectionLetterId;
        }
        private void set_293_MovementModel_SectionLetterId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.SectionLetterId = (string)Value;
        }
        private object get_294_MovementModel_TableNumberId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TableNumberId;
        }
        private void set_294_MovementModel_TableNumberId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TableNumberId = (int)Value;
        }
        private object get_295_MovementModel_RoundId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.RoundId;
        }
        private void set_295_MovementModel_RoundId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.RoundId = (int)Value;
        }
        private object get_296_MovementModel_Moment(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.Moment;
        }
        private void set_296_MovementModel_Moment(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.Moment = (global::BM3Infrastructure.Enums.B3I_Moment)Value;
        }
        private object get_297_MovementModel_PairNorthSouth(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.PairNorthSouth;
        }
        private void set_297_MovementModel_PairNorthSouth(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.PairNorthSouth = (int)Value;
        }
        private object get_298_MovementModel_PairEastWest(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.PairEastWest;
        }
        private void set_298_MovementModel_PairEastWest(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.PairEastWest = (int)Value;
        }
        private object get_299_MovementModel_North(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.North;
        }
        private void set_299_MovementModel_North(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.North = (global::System.Nullable<int>)Value;
        }
        private object get_300_MovementModel_South(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.South;
        }
        private void set_300_MovementModel_South(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.South = (global::System.Nullable<int>)Value;
        }
        private object get_301_MovementModel_East(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.East;
        }
        private void set_301_MovementModel_East(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.East = (global::System.Nullable<int>)Value;
        }
        private object get_302_MovementModel_West(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.West;
        }
        private void set_302_MovementModel_West(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.West = (global::System.Nullable<int>)Value;
        }
        private object get_303_MovementModel_TeamNS(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TeamNS;
        }
        private void set_303_MovementModel_TeamNS(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TeamNS = (int)Value;
        }
        private object get_304_MovementModel_TeamEW(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TeamEW;
        }
        private void set_304_MovementModel_TeamEW(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TeamEW = (int)Value;
        }
        private object get_305_MovementModel_TeamOpponentSection(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TeamOpponentSection;
        }
        private void set_305_MovementModel_TeamOpponentSection(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TeamOpponentSection = (string)Value;
        }
        private object get_306_MovementModel_TeamOpponentTable(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TeamOpponentTable;
        }
        private void set_306_MovementModel_TeamOpponentTable(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TeamOpponentTable = (global::System.Nullable<int>)Value;
        }
        private object get_307_MovementModel_TeamOpponentRound(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.TeamOpponentRound;
        }
        private void set_307_MovementModel_TeamOpponentRound(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.TeamOpponentRound = (global::System.Nullable<int>)Value;
        }
        private object get_308_MovementModel_IsEmpty(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.IsEmpty;
        }
        private object get_309_MovementModel_IsSitOut(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.IsSitOut;
        }
        private object get_310_MovementModel_IsGhostMovement(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.IsGhostMovement;
        }
        private object get_311_MovementModel_Participations(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return that.Participations;
        }
        private void set_311_MovementModel_Participations(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            that.Participations = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationsListModel)Value;
        }
        private object get_312_ParticipationModel_IncludePlayerDetails(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.IncludePlayerDetails;
        }
        private object get_313_ParticipationModel_SectionLetterId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.SectionLetterId;
        }
        private void set_313_ParticipationModel_SectionLetterId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.SectionLetterId = (string)Value;
        }
        private object get_314_ParticipationModel_TableNumberId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.TableNumberId;
        }
        private void set_314_ParticipationModel_TableNumberId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.TableNumberId = (int)Value;
        }
        private object get_315_ParticipationModel_RoundId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.RoundId;
        }
        private void set_315_ParticipationModel_RoundId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.RoundId = (int)Value;
        }
        private object get_316_ParticipationModel_Moment(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.Moment;
        }
        private void set_316_ParticipationModel_Moment(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.Moment = (global::BM3Infrastructure.Enums.B3I_Moment)Value;
        }
        private object get_317_ParticipationModel_Position(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.Position;
        }
        private void set_317_ParticipationModel_Position(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.Position = (global::BM3Infrastructure.Enums.B3I_Direction)Value;
        }
        private object get_318_ParticipationModel_IsCombiTableParticipation(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.IsCombiTableParticipation;
        }
        private void set_318_ParticipationModel_IsCombiTableParticipation(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.IsCombiTableParticipation = (global::System.Nullable<bool>)Value;
        }
        private object get_319_ParticipationModel_Source(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.Source;
        }
        private void set_319_ParticipationModel_Source(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.Source = (global::BM3Infrastructure.Enums.B3I_Source)Value;
        }
        private object get_320_ParticipationModel_ScoringSide(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.ScoringSide;
        }
        private object get_321_ParticipationModel_PlayerInPairDirection(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.PlayerInPairDirection;
        }
        private object get_322_ParticipationModel_HasGeneratedNumber(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.HasGeneratedNumber;
        }
        private object get_323_ParticipationModel_PlayerNumberId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.PlayerNumberId;
        }
        private void set_323_ParticipationModel_PlayerNumberId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.PlayerNumberId = (string)Value;
        }
        private object get_324_ParticipationModel_PlayerFirstName(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.PlayerFirstName;
        }
        private void set_324_ParticipationModel_PlayerFirstName(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.PlayerFirstName = (string)Value;
        }
        private object get_325_ParticipationModel_PlayerLastName(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.PlayerLastName;
        }
        private void set_325_ParticipationModel_PlayerLastName(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.PlayerLastName = (string)Value;
        }
        private object get_326_ParticipationModel_CompositeName(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.CompositeName;
        }
        private object get_327_ParticipationModel_PlayerCountryCode(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.PlayerCountryCode;
        }
        private void set_327_ParticipationModel_PlayerCountryCode(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.PlayerCountryCode = (string)Value;
        }
        private object get_328_ParticipationModel_NormalizedPlayerFirstName(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.NormalizedPlayerFirstName;
        }
        private object get_329_ParticipationModel_NormalizedPlayerLastName(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.NormalizedPlayerLastName;
        }
        private object get_330_ParticipationModel_NormalizedPlayerCountryCode(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.NormalizedPlayerCountryCode;
        }
        private object get_331_ParticipationModel_Player(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.Player;
        }
        private void set_331_ParticipationModel_Player(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            that.Player = (global::BellaLin.Bridgemate3.Infrastructure.Models.PlayerModel)Value;
        }
        private object get_332_ParticipationModel_Key(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return ((global::BellaLin.Bridgemate3.Infrastructure.Models.Model)that).Key;
        }
        private object get_333_ParticipationModel_IsEmpty(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel)instance;
            return that.IsEmpty;
        }
        private object get_334_Model_Rank(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            return that.Rank;
        }
        private void set_334_Model_Rank(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            that.Rank = (int)Value;
        }
        private object get_335_Model_GroupingId(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            return that.GroupingId;
        }
        private void set_335_Model_GroupingId(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            that.GroupingId = (string)Value;
        }
        private object get_336_Model_HasClientUpdate(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            return that.HasClientUpdate;
        }
        private void set_336_Model_HasClientUpdate(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            that.HasClientUpdate = (bool)Value;
        }
        private object get_337_Model_HasServerUpdate(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            return that.HasServerUpdate;
        }
    }
}
