#pragma warning disable 1591

namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private void set_337_Model_HasServerUpdate(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            that.HasServerUpdate = (global::System.Boolean)Value;
        }
        private object get_338_Model_IsDeleted(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            return that.IsDeleted;
        }
        private void set_338_Model_IsDeleted(object instance, object Value)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.Model that = (global::BellaLin.Bridgemate3.Infrastructure.Models.Model)instance;
            that.IsDeleted = (global::System.Boolean)Value;
        }
        private object get_339_MovementModel_Key(object instance)
        {
            global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel that = (global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel)instance;
            return ((global::BellaLin.Bridgemate3.Infrastructure.Models.Model)that).Key;
        }
        private object get_340_ObservablePair_Rounds(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.Rounds;
        }
        private object get_341_ObservablePair_OpponentRounds(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.OpponentRounds;
        }
        private object get_342_PairRoundResults_RoundNumber(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.RoundNumber;
        }
        private object get_343_PairRoundResults_TableNumber(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.TableNumber;
        }
        private object get_344_PairRoundResults_TotalMatchScore(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.TotalMatchScore;
        }
        private object get_345_PairRoundResults_TotalMatchScoreSuffix(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.TotalMatchScoreSuffix;
        }
        private object get_346_PairRoundResults_Header(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.Header;
        }
        private object get_347_PairRoundResults_Boards(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairRoundResults that = (global::BellaLin.BCS.UI.Viewmodels.PairRoundResults)instance;
            return that.Boards;
        }
        private object get_348_PairBoardResult_Board(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairBoardResult that = (global::BellaLin.BCS.UI.Viewmodels.PairBoardResult)instance;
            return that.Board;
        }
        private object get_349_PairBoardResult_PointScore(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairBoardResult that = (global::BellaLin.BCS.UI.Viewmodels.PairBoardResult)instance;
            return that.PointScore;
        }
        private object get_350_PairBoardResult_MatchScore(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.PairBoardResult that = (global::BellaLin.BCS.UI.Viewmodels.PairBoardResult)instance;
            return that.MatchScore;
        }
        private object get_351_ObservablePair_ShowExpanded(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.ShowExpanded;
        }
        private void set_351_ObservablePair_ShowExpanded(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            that.ShowExpanded = (global::System.Boolean)Value;
        }
        private object get_352_ObservablePair_PairLabel(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.PairLabel;
        }
        private object get_353_ObservablePair_Pairname(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.Pairname;
        }
        private object get_354_ObservablePair_Self(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservablePair that = (global::BellaLin.BCS.UI.Viewmodels.ObservablePair)instance;
            return that.Self;
        }
        private object get_355_ObservableSection_IsIndividualWithExplicitParticipations(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.IsIndividualWithExplicitParticipations;
        }
        private object get_356_ObservableSection_Players(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.Players;
        }
        private object get_357_ObservableSection_RankingRows(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.RankingRows;
        }
        private object get_358_ObservableSection_Top(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.Top;
        }
        private void set_358_ObservableSection_Top(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.Top = (global::System.Nullable<global::System.Int32>)Value;
        }
        private object get_359_ObservableSection_ProcessResultsCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.ProcessResultsCommand;
        }
        private void set_359_ObservableSection_ProcessResultsCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.ProcessResultsCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_360_ObservableSection_DeleteTablesCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.DeleteTablesCommand;
        }
        private void set_360_ObservableSection_DeleteTablesCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.DeleteTablesCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_361_ObservableSection_LogOffTablesCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.LogOffTablesCommand;
        }
        private void set_361_ObservableSection_LogOffTablesCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.LogOffTablesCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_362_ObservableSection_ResetBridgematesCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.ResetBridgematesCommand;
        }
        private void set_362_ObservableSection_ResetBridgematesCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.ResetBridgematesCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_363_ObservableSection_ResetSettingsOnBridgematesCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.ResetSettingsOnBridgematesCommand;
        }
        private void set_363_ObservableSection_ResetSettingsOnBridgematesCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.ResetSettingsOnBridgematesCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_364_ObservableSection_CloseCurrentRoundCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.CloseCurrentRoundCommand;
        }
        private void set_364_ObservableSection_CloseCurrentRoundCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.CloseCurrentRoundCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_365_ObservableSection_ResetProcessedBoardsCommand(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            return that.ResetProcessedBoardsCommand;
        }
        private void set_365_ObservableSection_ResetProcessedBoardsCommand(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSection that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSection)instance;
            that.ResetProcessedBoardsCommand = (global::BellaLin.Framework.WinUI.Commands.AsyncCommand)Value;
        }
        private object get_366_ObservableSession_ScoringGroups(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSession that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSession)instance;
            return that.ScoringGroups;
        }
        private void set_366_ObservableSession_ScoringGroups(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableSession that = (global::BellaLin.BCS.UI.Viewmodels.ObservableSession)instance;
            that.ScoringGroups = (global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>)Value;
        }
        private object get_367_ObservableScoringGroup_Id(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Id;
        }
        private object get_368_ObservableScoringGroup_Name(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Name;
        }
        private object get_369_ObservableScoringGroup_ScoringType(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.ScoringType;
        }
        private object get_370_ObservableScoringGroup_Sections(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Sections;
        }
        private object get_371_ObservableScoringGroup_Pairs(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Pairs;
        }
        private object get_372_ObservableScoringGroup_HasIndividualSections(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.HasIndividualSections;
        }
        private object get_373_ObservableScoringGroup_HasPairSections(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.HasPairSections;
        }
        private object get_374_ObservableScoringGroup_IsMixed(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.IsMixed;
        }
        private object get_375_ObservableScoringGroup_Boards(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Boards;
        }
        private object get_376_ObservableBoardInScoringGroup_ScoringGroupName(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.ScoringGroupName;
        }
        private void set_376_ObservableBoardInScoringGroup_ScoringGroupName(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.ScoringGroupName = (global::System.String)Value;
        }
        private object get_377_ObservableBoardInScoringGroup_BoardNumber(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.BoardNumber;
        }
        private void set_377_ObservableBoardInScoringGroup_BoardNumber(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.BoardNumber = (global::System.Int32)Value;
        }
        private object get_378_ObservableBoardInScoringGroup_SupportsPairNames(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.SupportsPairNames;
        }
        private object get_379_ObservableBoardInScoringGroup_IsSelectedBoard(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.IsSelectedBoard;
        }
        private void set_379_ObservableBoardInScoringGroup_IsSelectedBoard(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.IsSelectedBoard = (global::System.Boolean)Value;
        }
        private object get_380_ObservableBoardInScoringGroup_MatchScoreHeader(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.MatchScoreHeader;
        }
        private object get_381_ObservableBoardInScoringGroup_SortByMatchScore(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.SortByMatchScore;
        }
        private void set_381_ObservableBoardInScoringGroup_SortByMatchScore(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.SortByMatchScore = (global::System.Boolean)Value;
        }
        private object get_382_ObservableBoardInScoringGroup_SortedResults(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.SortedResults;
        }
        private object get_383_ObservableBoardInScoringGroup_Results(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.Results;
        }
        private void set_383_ObservableBoardInScoringGroup_Results(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.Results = (global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound>)Value;
        }
        private object get_384_ObservableBoardInScoringGroup_SelectedResult(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.SelectedResult;
        }
        private void set_384_ObservableBoardInScoringGroup_SelectedResult(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.SelectedResult = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound)Value;
        }
        private object get_385_ObservableBoardInScoringGroup_ResultsSource(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            return that.ResultsSource;
        }
        private void set_385_ObservableBoardInScoringGroup_ResultsSource(object instance, object Value)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup)instance;
            that.ResultsSource = (global::Microsoft.UI.Xaml.Data.CollectionViewSource)Value;
        }
        private object get_386_ObservableScoringGroup_HasHandrecords(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.HasHandrecords;
        }
        private object get_387_ObservableScoringGroup_Handrecords(object instance)
        {
            global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup that = (global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup)instance;
            return that.Handrecords;
        }
        private object get_388_BridgeHandrecord_Dealer(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.Dealer;
        }
        private void set_388_BridgeHandrecord_Dealer(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.Dealer = (global::BellaLin.Bridge.Net5.Interfaces.PlayerDirection)Value;
        }
        private object get_389_BridgeHandrecord_Vulnerability(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.Vulnerability;
        }
        private void set_389_BridgeHandrecord_Vulnerability(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.Vulnerability = (global::BellaLin.Bridge.Net5.Interfaces.VulnerabilityFlags)Value;
        }
        private object get_390_BridgeHandrecord_BoardNumber(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.BoardNumber;
        }
        private void set_390_BridgeHandrecord_BoardNumber(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.BoardNumber = (global::System.Nullable<global::System.Int32>)Value;
        }
        private object get_391_BridgeHandrecord_HandrecordNumber(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.HandrecordNumber;
        }
        private void set_391_BridgeHandrecord_HandrecordNumber(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.HandrecordNumber = (global::System.Nullable<global::System.Int32>)Value;
        }
        private object get_392_BridgeHandrecord_NorthSpades(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.NorthSpades;
        }
        private void set_392_BridgeHandrecord_NorthSpades(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.NorthSpades = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_393_BridgeHandrecord_NorthHearts(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.NorthHearts;
        }
        private void set_393_BridgeHandrecord_NorthHearts(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.NorthHearts = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_394_BridgeHandrecord_NorthDiamonds(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.NorthDiamonds;
        }
        private void set_394_BridgeHandrecord_NorthDiamonds(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.NorthDiamonds = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_395_BridgeHandrecord_NorthClubs(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.NorthClubs;
        }
        private void set_395_BridgeHandrecord_NorthClubs(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.NorthClubs = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_396_BridgeHandrecord_EastSpades(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.EastSpades;
        }
        private void set_396_BridgeHandrecord_EastSpades(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.EastSpades = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_397_BridgeHandrecord_EastHearts(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.EastHearts;
        }
        private void set_397_BridgeHandrecord_EastHearts(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.EastHearts = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_398_BridgeHandrecord_EastDiamonds(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.EastDiamonds;
        }
        private void set_398_BridgeHandrecord_EastDiamonds(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.EastDiamonds = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_399_BridgeHandrecord_EastClubs(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.EastClubs;
        }
        private void set_399_BridgeHandrecord_EastClubs(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.EastClubs = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_400_BridgeHandrecord_SouthSpades(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.SouthSpades;
        }
        private void set_400_BridgeHandrecord_SouthSpades(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.SouthSpades = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_401_BridgeHandrecord_SouthHearts(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.SouthHearts;
        }
        private void set_401_BridgeHandrecord_SouthHearts(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.SouthHearts = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_402_BridgeHandrecord_SouthDiamonds(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.SouthDiamonds;
        }
        private void set_402_BridgeHandrecord_SouthDiamonds(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.SouthDiamonds = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_403_BridgeHandrecord_SouthClubs(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.SouthClubs;
        }
        private void set_403_BridgeHandrecord_SouthClubs(object instance, object Value)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            that.SouthClubs = (global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>)Value;
        }
        private object get_404_BridgeHandrecord_WestSpades(object instance)
        {
            global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord that = (global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord)instance;
            return that.WestSpades;
        }
    }
}

#pragma warning restore 1591
