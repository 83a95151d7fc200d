#pragma warning disable 0105
namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    using global::System;
    using global::System.Collections.Generic;
    using global::BellaLin.BCS.UI.Controls;
    using global::BellaLin.BCS.UI.Converters;
    using global::BellaLin.BCS.UI.Viewmodels;
    using global::BellaLin.Bridgemate3.Infrastructure.Models;
    using static global::BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
    using global::BellaLin.Framework.WinUI.Controls;
    using global::BellaLin.Framework.WinUI.Converters;
    using global::BellaLin.Framework.WinUI.Viewmodels;
    using global::BridgeTimerControls;
    using global::BridgeTimerControls.Viewmodels;
    using global::CommunityToolkit.WinUI.Controls;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::Microsoft.UI.Xaml;
    using global::Microsoft.UI.Xaml.Controls;
    using global::Microsoft.UI.Xaml.Data;
    using global::Microsoft.UI.Xaml.Interop;
    using global::Microsoft.UI.Xaml.Markup;
    using global::Microsoft.UI.Xaml.Media;
    using global::Syncfusion.UI.Xaml.DataGrid;
    using global::Syncfusion.UI.Xaml.Grids;
    using global::System.Net;
    using global::System.Runtime.CompilerServices;
    using global::BM3Infrastructure.Enums;
    using global::BellaLin.Bridge.Net5.Domain;
    using global::BellaLin.Bridge.Net5.Interfaces;
    using global::BellaLin.Bridgemate3.Infrastructure.Models;
    using global::Windows.Globalization.NumberFormatting;

    internal partial class XamlTypeInfoProvider
    {
        private void StaticInitializer_128_IHelpProvision()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Interfaces.IHelpProvision).TypeHandle);
        }

        private void StaticInitializer_129_Guid()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Guid).TypeHandle);
        }

        private void StaticInitializer_130_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.ObservableRound>).TypeHandle);
        }

        private void StaticInitializer_131_ObservableRound()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableRound).TypeHandle);
        }

        private void StaticInitializer_132_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.ObservableTable>).TypeHandle);
        }

        private void StaticInitializer_133_ObservableTable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableTable).TypeHandle);
        }

        private void StaticInitializer_134_IEnumerable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IEnumerable<global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInRound>).TypeHandle);
        }

        private void StaticInitializer_135_RangeObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_136_ObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_137_Collection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_138_ObservablePair()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ObservablePair).TypeHandle);
        }

        private void StaticInitializer_139_B3I_ScoringSide()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BM3Infrastructure.Enums.B3I_ScoringSide).TypeHandle);
        }

        private void StaticInitializer_140_ScoringTypes()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BM3Infrastructure.Enums.ScoringTypes).TypeHandle);
        }

        private void StaticInitializer_141_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel>).TypeHandle);
        }

        private void StaticInitializer_142_MovementModel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.MovementModel).TypeHandle);
        }

        private void StaticInitializer_143_ParentModel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.ParentModel<global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel>).TypeHandle);
        }

        private void StaticInitializer_144_B3I_Moment()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BM3Infrastructure.Enums.B3I_Moment).TypeHandle);
        }

        private void StaticInitializer_145_Nullable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Nullable<int>).TypeHandle);
        }

        private void StaticInitializer_146_ParticipationsListModel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationsListModel).TypeHandle);
        }

        private void StaticInitializer_147_ModelList()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.ModelList<global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel>).TypeHandle);
        }

        private void StaticInitializer_148_ParticipationModel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.ParticipationModel).TypeHandle);
        }

        private void StaticInitializer_149_B3I_Direction()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BM3Infrastructure.Enums.B3I_Direction).TypeHandle);
        }

        private void StaticInitializer_150_Nullable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Nullable<bool>).TypeHandle);
        }

        private void StaticInitializer_151_PlayerInPairDirection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridge.Net5.Interfaces.PlayerInPairDirection).TypeHandle);
        }

        private void StaticInitializer_152_PlayerModel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.Models.PlayerModel).TypeHandle);
        }

        private void StaticInitializer_153_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.PairRoundResults>).TypeHandle);
        }

        private void StaticInitializer_154_PairRoundResults()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.PairRoundResults).TypeHandle);
        }

        private void StaticInitializer_155_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.PairBoardResult>).TypeHandle);
        }

        private void StaticInitializer_156_PairBoardResult()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.PairBoardResult).TypeHandle);
        }

        private void StaticInitializer_157_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_158_IEnumerable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IEnumerable<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_159_RangeObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.RangeObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>).TypeHandle);
        }

        private void StaticInitializer_160_ObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>).TypeHandle);
        }

        private void StaticInitializer_161_Collection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup>).TypeHandle);
        }

        private void StaticInitializer_162_ObservableScoringGroup()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableScoringGroup).TypeHandle);
        }

        private void StaticInitializer_163_SortableObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Viewmodels.SortableObservableCollection<global::BellaLin.BCS.UI.Viewmodels.ObservablePair>).TypeHandle);
        }

        private void StaticInitializer_164_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.ObservableBoardInScoringGroup>).TypeHandle);
        }

        private void StaticInitializer_166_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.Bridge.Net5.Domain.BridgeHandrecord>).TypeHandle);
        }

        private void StaticInitializer_167_PlayerDirection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridge.Net5.Interfaces.PlayerDirection).TypeHandle);
        }

        private void StaticInitializer_168_VulnerabilityFlags()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridge.Net5.Interfaces.VulnerabilityFlags).TypeHandle);
        }

        private void StaticInitializer_169_Nullable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Nullable<global::BellaLin.Bridge.Net5.Interfaces.CardFlags>).TypeHandle);
        }

        private void StaticInitializer_170_CardFlags()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridge.Net5.Interfaces.CardFlags).TypeHandle);
        }

        private void StaticInitializer_171_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord>).TypeHandle);
        }

        private void StaticInitializer_172_ObservableHandrecord()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord).TypeHandle);
        }

        private void StaticInitializer_173_List()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.List<global::BellaLin.BCS.UI.Viewmodels.PillItem>).TypeHandle);
        }

        private void StaticInitializer_174_PillItem()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.PillItem).TypeHandle);
        }

        private void StaticInitializer_175_WrapPanel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.WinUI.Controls.WrapPanel).TypeHandle);
        }

        private void StaticInitializer_178_StretchChild()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::CommunityToolkit.WinUI.Controls.StretchChild).TypeHandle);
        }

        private void StaticInitializer_179_BoardResultsStatusControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BoardResultsStatusControl).TypeHandle);
        }

        private void StaticInitializer_180_BoardResultsOverviewControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BoardResultsOverviewControl).TypeHandle);
        }

        private void StaticInitializer_181_BoardStatusToColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.BoardStatusToColorConverter).TypeHandle);
        }

        private void StaticInitializer_182_TableInRoundStatusToColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.TableInRoundStatusToColorConverter).TypeHandle);
        }

        private void StaticInitializer_183_TableInRoundStatusToForegroundConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.TableInRoundStatusToForegroundConverter).TypeHandle);
        }

        private void StaticInitializer_184_BooleanToBrushConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BooleanToBrushConverter).TypeHandle);
        }

        private void StaticInitializer_185_TableNumberToCellWidthConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.TableNumberToCellWidthConverter).TypeHandle);
        }

        private void StaticInitializer_186_DetailedBoardResultStatusControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.DetailedBoardResultStatusControl).TypeHandle);
        }

        private void StaticInitializer_187_PointerButton()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.PointerButton).TypeHandle);
        }

        private void StaticInitializer_188_BoolToStringConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BoolToStringConverter).TypeHandle);
        }

        private void StaticInitializer_189_BoolToValueConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BoolToValueConverter<string>).TypeHandle);
        }

        private void StaticInitializer_190_BindableBoolValueConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BindableBoolValueConverter<string>).TypeHandle);
        }

        private void StaticInitializer_191_BridgemateAppOptionsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BridgemateAppOptionsControl).TypeHandle);
        }

        private void StaticInitializer_192_BcsListView()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BcsListView).TypeHandle);
        }

        private void StaticInitializer_193_BridgematePlayControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BridgematePlayControl).TypeHandle);
        }

        private void StaticInitializer_194_BridgematePlayViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.BridgematePlayViewmodel).TypeHandle);
        }

        private void StaticInitializer_195_BoolToChevronGlyphConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.BoolToChevronGlyphConverter).TypeHandle);
        }

        private void StaticInitializer_196_SystemBadge()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.SystemBadge).TypeHandle);
        }

        private void StaticInitializer_197_BridgemateServerType()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType).TypeHandle);
        }

        private void StaticInitializer_198_BridgematesControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BridgematesControl).TypeHandle);
        }

        private void StaticInitializer_199_BridgematesViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.BridgematesViewmodel).TypeHandle);
        }

        private void StaticInitializer_200_DisplayControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BridgeTimerControls.DisplayControl).TypeHandle);
        }

        private void StaticInitializer_201_BridgeTimerViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BridgeTimerControls.Viewmodels.BridgeTimerViewmodel).TypeHandle);
        }

        private void StaticInitializer_202_CloseableFlyout()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Controls.CloseableFlyout).TypeHandle);
        }

        private void StaticInitializer_203_SettingsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BridgeTimerControls.SettingsControl).TypeHandle);
        }

        private void StaticInitializer_204_BridgeTimerEditControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.BridgeTimerEditControl).TypeHandle);
        }

        private void StaticInitializer_205_BridgeTimerWrapperViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.BridgeTimerWrapperViewmodel).TypeHandle);
        }

        private void StaticInitializer_206_ConnectedWifiControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.ConnectedWifiControl).TypeHandle);
        }

        private void StaticInitializer_207_WifiConnectionsViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiConnectionsViewmodel).TypeHandle);
        }

        private void StaticInitializer_208_NumberBox()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBox).TypeHandle);
        }

        private void StaticInitializer_209_NumberBoxSpinButtonPlacementMode()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxSpinButtonPlacementMode).TypeHandle);
        }

        private void StaticInitializer_210_INumberFormatter2()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Windows.Globalization.NumberFormatting.INumberFormatter2).TypeHandle);
        }

        private void StaticInitializer_214_NumberBoxValidationMode()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.NumberBoxValidationMode).TypeHandle);
        }

        private void StaticInitializer_215_DataConnectorOptionsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.DataConnectorOptionsControl).TypeHandle);
        }

        private void StaticInitializer_216_DecimalFormatter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Windows.Globalization.NumberFormatting.DecimalFormatter).TypeHandle);
        }

        private void StaticInitializer_217_EventSelectionControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.EventSelectionControl).TypeHandle);
        }

        private void StaticInitializer_218_FilterChipBar()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.FilterChipBar).TypeHandle);
        }

        private void StaticInitializer_219_FilteringDataGrid()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.FilteringDataGrid).TypeHandle);
        }

        private void StaticInitializer_220_SfDataGrid()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Syncfusion.UI.Xaml.DataGrid.SfDataGrid).TypeHandle);
        }

        private void StaticInitializer_221_SfGridBase()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Syncfusion.UI.Xaml.Grids.SfGridBase).TypeHandle);
        }

        private void StaticInitializer_222_GeneralOptionsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.GeneralOptionsControl).TypeHandle);
        }

        private void StaticInitializer_223_GroupBoxControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Controls.GroupBoxControl).TypeHandle);
        }

        private void StaticInitializer_224_HandrecordExportControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.HandrecordExportControl).TypeHandle);
        }

        private void StaticInitializer_225_ExportHandrecordsViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ExportHandrecordsViewmodel).TypeHandle);
        }

        private void StaticInitializer_226_HandrecordImportControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.HandrecordImportControl).TypeHandle);
        }

        private void StaticInitializer_227_ImportHandrecordsViewmodel()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Viewmodels.ImportHandrecordsViewmodel).TypeHandle);
        }

        private void StaticInitializer_228_BoolToFontWeightConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BoolToFontWeightConverter).TypeHandle);
        }

        private void StaticInitializer_229_BoolToValueConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BoolToValueConverter<global::Windows.UI.Text.FontWeight>).TypeHandle);
        }

        private void StaticInitializer_230_BindableBoolValueConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.BindableBoolValueConverter<global::Windows.UI.Text.FontWeight>).TypeHandle);
        }

        private void StaticInitializer_231_FontWeight()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Windows.UI.Text.FontWeight).TypeHandle);
        }

        private void StaticInitializer_232_HandrecordsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.HandrecordsControl).TypeHandle);
        }

        private void StaticInitializer_233_ObservableCollection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.ObservableCollection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill>).TypeHandle);
        }

        private void StaticInitializer_234_Collection()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.ObjectModel.Collection<global::BellaLin.BCS.UI.Controls.ScoringGroupPill>).TypeHandle);
        }

        private void StaticInitializer_235_ScoringGroupPill()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.ScoringGroupPill).TypeHandle);
        }

        private void StaticInitializer_236_IEnumerable()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IEnumerable<global::BellaLin.BCS.UI.Viewmodels.ObservableHandrecord>).TypeHandle);
        }

        private void StaticInitializer_237_LiveResultsOptionsControl()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Controls.LiveResultsOptionsControl).TypeHandle);
        }

        private void StaticInitializer_238_FilterToggleButton()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Syncfusion.UI.Xaml.Grids.FilterToggleButton).TypeHandle);
        }

        private void StaticInitializer_239_ResultCodeToGlyphConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.ResultCodeToGlyphConverter).TypeHandle);
        }

        private void StaticInitializer_240_InfoLevelToColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.Framework.WinUI.Converters.InfoLevelToColorConverter).TypeHandle);
        }

        private void StaticInitializer_241_SectionLetterToFontsizeConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.SectionLetterToFontsizeConverter).TypeHandle);
        }

        private void StaticInitializer_242_SourceEnumConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.SourceEnumConverter).TypeHandle);
        }

        private void StaticInitializer_243_EnumValueConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.EnumValueConverter<global::BM3Infrastructure.Enums.B3I_Source>).TypeHandle);
        }

        private void StaticInitializer_244_SuspicionLevelToColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.SuspicionLevelToColorConverter).TypeHandle);
        }

        private void StaticInitializer_245_UpdateNotificationColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.UpdateNotificationColorConverter).TypeHandle);
        }

        private void StaticInitializer_246_RegistrationStatusToSymbolConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.RegistrationStatusToSymbolConverter).TypeHandle);
        }

        private void StaticInitializer_247_RegistrationStatusToGlyphConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.RegistrationStatusToGlyphConverter).TypeHandle);
        }

        private void StaticInitializer_248_BoolToOpacityConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.BoolToOpacityConverter).TypeHandle);
        }

        private void StaticInitializer_249_BoolToBrushKeyConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.BoolToBrushKeyConverter).TypeHandle);
        }

        private void StaticInitializer_250_RegistrationStatusToBackgroundColorConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.RegistrationStatusToBackgroundColorConverter).TypeHandle);
        }

        private void StaticInitializer_251_RegistrationStatusToDescriptionConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.RegistrationStatusToDescriptionConverter).TypeHandle);
        }

        private void StaticInitializer_252_ConnectionStatusToLEDStatusConverter()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BellaLin.BCS.UI.Converters.ConnectionStatusToLEDStatusConverter).TypeHandle);
        }

        private void StaticInitializer_253_WebView2()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.WebView2).TypeHandle);
        }

        private void StaticInitializer_255_CoreWebView2()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.Web.WebView2.Core.CoreWebView2).TypeHandle);
        }

        private void StaticInitializer_256_Uri()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::System.Uri).TypeHandle);
        }

    }
}
