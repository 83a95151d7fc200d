#pragma warning disable 1591 // Disable missing documentation warnings for generated code

namespace BellaLin.BCS.UI.BellaLin_BCS_UI_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {

       private void set_866_MainUI_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)Value;
       }

       private object get_867_MainUI_AnimateUIText(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.AnimateUIText;
       }

       private void set_867_MainUI_AnimateUIText(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.AnimateUIText = (bool)Value;
       }

       private object get_868_MainUI_NotificationText(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.NotificationText;
       }

       private void set_868_MainUI_NotificationText(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.NotificationText = (string)Value;
       }

       private object get_869_MainUI_IsNotificationVisible(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.IsNotificationVisible;
       }

       private void set_869_MainUI_IsNotificationVisible(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.IsNotificationVisible = (bool)Value;
       }

       private object get_870_MainUI_SelectedRibbonTabIndex(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.SelectedRibbonTabIndex;
       }

       private void set_870_MainUI_SelectedRibbonTabIndex(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.SelectedRibbonTabIndex = (int)Value;
       }

       private object get_871_MainUI_ShowResultsGrid(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.ShowResultsGrid;
       }

       private void set_871_MainUI_ShowResultsGrid(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.ShowResultsGrid = (bool)Value;
       }

       private object get_872_MainUI_ShowRankingsGrids(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.ShowRankingsGrids;
       }

       private void set_872_MainUI_ShowRankingsGrids(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.ShowRankingsGrids = (bool)Value;
       }

       private object get_873_MainUI_ShowPlayersGrid(object instance)
       {
           global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
           return targetInstance.ShowPlayersGrid;
       }

       private void set_873_MainUI_ShowPlayersGrid(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.MainUI targetInstance = (global::BellaLin.BCS.UI.Controls.MainUI)instance;
            targetInstance.ShowPlayersGrid = (bool)Value;
       }

       private object get_874_StackedSettingsControl_Settings(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl targetInstance = (global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl)instance;
           return targetInstance.Settings;
       }

       private void set_874_StackedSettingsControl_Settings(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl targetInstance = (global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl)instance;
            targetInstance.Settings = (global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel>)Value;
       }

       private object get_875_SettingViewmodel_HasChanges(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
           return ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges;
       }

       private void set_875_SettingViewmodel_HasChanges(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
            ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges = (bool)Value;
       }

       private object get_876_SettingViewmodel_Header(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
           return targetInstance.Header;
       }

       private void set_876_SettingViewmodel_Header(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
            targetInstance.Header = (string)Value;
       }

       private object get_877_SettingViewmodel_Id(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
           return targetInstance.Id;
       }

       private object get_878_SettingViewmodel_OptionGroups(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
           return targetInstance.OptionGroups;
       }

       private void set_878_SettingViewmodel_OptionGroups(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingViewmodel)instance;
            targetInstance.OptionGroups = (global::System.Collections.Generic.List<global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions>)Value;
       }

       private object get_879_GroupedOptions_Id(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.Id;
       }

       private object get_880_GroupedOptions_GroupHeader(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.GroupHeader;
       }

       private void set_880_GroupedOptions_GroupHeader(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            targetInstance.GroupHeader = (string)Value;
       }

       private object get_881_GroupedOptions_Tail(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.Tail;
       }

       private void set_881_GroupedOptions_Tail(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            targetInstance.Tail = (string)Value;
       }

       private object get_882_GroupedOptions_NumberOfOptions(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.NumberOfOptions;
       }

       private object get_883_GroupedOptions_HasChanges(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges;
       }

       private void set_883_GroupedOptions_HasChanges(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges = (bool)Value;
       }

       private object get_884_GroupedOptions_SelectedOption(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.SelectedOption;
       }

       private void set_884_GroupedOptions_SelectedOption(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            targetInstance.SelectedOption = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)Value;
       }

       private object get_885_GroupedOptions_Options(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.Options;
       }

       private object get_886_SettingOption_HasChanges(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges;
       }

       private void set_886_SettingOption_HasChanges(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            ((global::BellaLin.Framework.WinUI.Viewmodels.NotifyingObject)targetInstance).HasChanges = (bool)Value;
       }

       private object get_887_SettingOption_GroupName(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.GroupName;
       }

       private void set_887_SettingOption_GroupName(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.GroupName = (string)Value;
       }

       private object get_888_SettingOption_RadioGroupId(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.RadioGroupId;
       }

       private object get_889_SettingOption_Rank(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.Rank;
       }

       private void set_889_SettingOption_Rank(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.Rank = (int)Value;
       }

       private object get_890_SettingOption_MaxLength(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.MaxLength;
       }

       private void set_890_SettingOption_MaxLength(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.MaxLength = (int)Value;
       }

       private object get_891_SettingOption_DigitsOnly(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.DigitsOnly;
       }

       private void set_891_SettingOption_DigitsOnly(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.DigitsOnly = (bool)Value;
       }

       private object get_892_SettingOption_PadWithZeros(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.PadWithZeros;
       }

       private void set_892_SettingOption_PadWithZeros(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.PadWithZeros = (bool)Value;
       }

       private object get_893_SettingOption_SettingType(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.SettingType;
       }

       private object get_894_SettingOption_SettingValue(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.SettingValue;
       }

       private void set_894_SettingOption_SettingValue(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.SettingValue = Value;
       }

       private object get_895_SettingOption_SettingDescription(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.SettingDescription;
       }

       private void set_895_SettingOption_SettingDescription(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.SettingDescription = (string)Value;
       }

       private object get_896_SettingOption_IsSelected(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
           return targetInstance.IsSelected;
       }

       private void set_896_SettingOption_IsSelected(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.SettingOption targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.SettingOption)instance;
            targetInstance.IsSelected = (bool)Value;
       }

       private object get_897_UndoRedoViewmodel_UndoCommand(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>>)instance;
           return targetInstance.UndoCommand;
       }

       private void set_897_UndoRedoViewmodel_UndoCommand(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>>)instance;
            targetInstance.UndoCommand = (global::BellaLin.Framework.WinUI.Commands.UndoableCommand)Value;
       }

       private object get_898_UndoRedoViewmodel_RedoCommand(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>>)instance;
           return targetInstance.RedoCommand;
       }

       private void set_898_UndoRedoViewmodel_RedoCommand(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.ValueTuple<global::System.String, global::System.Object>>)instance;
            targetInstance.RedoCommand = (global::BellaLin.Framework.WinUI.Commands.UndoableCommand)Value;
       }

       private object get_899_GroupedOptions_DependentOptionsCondition(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.DependentOptionsCondition;
       }

       private void set_899_GroupedOptions_DependentOptionsCondition(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            targetInstance.DependentOptionsCondition = (global::System.Func<global::BellaLin.Framework.WinUI.Viewmodels.SettingOption, global::System.Boolean>)Value;
       }

       private object get_900_GroupedOptions_DependentOptionsEnabled(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.DependentOptionsEnabled;
       }

       private void set_900_GroupedOptions_DependentOptionsEnabled(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
            targetInstance.DependentOptionsEnabled = (bool)Value;
       }

       private object get_901_GroupedOptions_DependentOptions(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.GroupedOptions)instance;
           return targetInstance.DependentOptions;
       }

       private object get_902_UndoRedoViewmodel_UndoCommand(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object>)instance;
           return targetInstance.UndoCommand;
       }

       private void set_902_UndoRedoViewmodel_UndoCommand(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object>)instance;
            targetInstance.UndoCommand = (global::BellaLin.Framework.WinUI.Commands.UndoableCommand)Value;
       }

       private object get_903_UndoRedoViewmodel_RedoCommand(object instance)
       {
           global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object>)instance;
           return targetInstance.RedoCommand;
       }

       private void set_903_UndoRedoViewmodel_RedoCommand(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object> targetInstance = (global::BellaLin.Framework.WinUI.Viewmodels.UndoRedoViewmodel<global::System.Object>)instance;
            targetInstance.RedoCommand = (global::BellaLin.Framework.WinUI.Commands.UndoableCommand)Value;
       }

       private object get_904_StackedSettingsControl_ObservableSettings(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl targetInstance = (global::BellaLin.Framework.WinUI.Controls.StackedSettingsControl)instance;
           return targetInstance.ObservableSettings;
       }

       private object get_905_SuspiciousContractSettingsControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl targetInstance = (global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_905_SuspiciousContractSettingsControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl targetInstance = (global::BellaLin.BCS.UI.Controls.SuspiciousContractSettingsControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.Net.WinUI.Viewmodels.SuspicousContractSettingsViewmodel)Value;
       }

       private object get_906_PagersControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.PagersControl targetInstance = (global::BellaLin.BCS.UI.Controls.PagersControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_906_PagersControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.PagersControl targetInstance = (global::BellaLin.BCS.UI.Controls.PagersControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.UI.Viewmodels.PagersViewmodel)Value;
       }

       private object get_907_PagersControl_SelectedPager(object instance)
       {
           global::BellaLin.BCS.UI.Controls.PagersControl targetInstance = (global::BellaLin.BCS.UI.Controls.PagersControl)instance;
           return targetInstance.SelectedPager;
       }

       private void set_907_PagersControl_SelectedPager(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.PagersControl targetInstance = (global::BellaLin.BCS.UI.Controls.PagersControl)instance;
            targetInstance.SelectedPager = (global::BellaLin.BCS.UI.Viewmodels.ObservablePager)Value;
       }

       private object get_908_RoundTimersOptionsControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl targetInstance = (global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_908_RoundTimersOptionsControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl targetInstance = (global::BellaLin.BCS.UI.Controls.RoundTimersOptionsControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)Value;
       }

       private object get_909_OptionsDialogControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.OptionsDialogControl targetInstance = (global::BellaLin.BCS.UI.Controls.OptionsDialogControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_909_OptionsDialogControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.OptionsDialogControl targetInstance = (global::BellaLin.BCS.UI.Controls.OptionsDialogControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.UI.Viewmodels.Viewmodel)Value;
       }

       private object get_910_USBClientControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.USBClientControl targetInstance = (global::BellaLin.BCS.UI.Controls.USBClientControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_910_USBClientControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.USBClientControl targetInstance = (global::BellaLin.BCS.UI.Controls.USBClientControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.UI.Viewmodels.ObservablePager)Value;
       }

       private object get_911_ServerChannelControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.ServerChannelControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerChannelControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_911_ServerChannelControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.ServerChannelControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerChannelControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.Net.WinUI.Viewmodels.ServerChannelViewodel)Value;
       }

       private object get_912_ServerChannelControl_Server(object instance)
       {
           global::BellaLin.BCS.UI.Controls.ServerChannelControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerChannelControl)instance;
           return targetInstance.Server;
       }

       private void set_912_ServerChannelControl_Server(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.ServerChannelControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerChannelControl)instance;
            targetInstance.Server = (global::BellaLin.BCS.UI.Viewmodels.ObservableServer)Value;
       }

       private object get_913_ServerRegistrationControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.ServerRegistrationControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerRegistrationControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_913_ServerRegistrationControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.ServerRegistrationControl targetInstance = (global::BellaLin.BCS.UI.Controls.ServerRegistrationControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.Net.WinUI.Viewmodels.ServerRegistrationViewmodel)Value;
       }

       private object get_914_WifiConnectionControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.WifiConnectionControl targetInstance = (global::BellaLin.BCS.UI.Controls.WifiConnectionControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_914_WifiConnectionControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.WifiConnectionControl targetInstance = (global::BellaLin.BCS.UI.Controls.WifiConnectionControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiConnectionsViewmodel)Value;
       }

       private object get_915_WifiManagementControl_Viewmodel(object instance)
       {
           global::BellaLin.BCS.UI.Controls.WifiManagementControl targetInstance = (global::BellaLin.BCS.UI.Controls.WifiManagementControl)instance;
           return targetInstance.Viewmodel;
       }

       private void set_915_WifiManagementControl_Viewmodel(object instance, object Value)
       {
            global::BellaLin.BCS.UI.Controls.WifiManagementControl targetInstance = (global::BellaLin.BCS.UI.Controls.WifiManagementControl)instance;
            targetInstance.Viewmodel = (global::BellaLin.BCS.Net.WinUI.Viewmodels.WifiManagementViewmodel)Value;
       }

       private object get_917_AttachedProperties_DisableByOpacity(object instance)
       {
           return global::BellaLin.Framework.WinUI.AttachedProperties.AttachedProperties.GetDisableByOpacity((global::Microsoft.UI.Xaml.DependencyObject)instance);
       }

       private void set_917_AttachedProperties_DisableByOpacity(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.AttachedProperties.AttachedProperties.SetDisableByOpacity((global::Microsoft.UI.Xaml.DependencyObject)instance, (bool)Value);
       }

       private object get_918_Label_Text(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
           return targetInstance.Text;
       }

       private void set_918_Label_Text(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
            targetInstance.Text = (string)Value;
       }

       private object get_919_Label_TextWrapping(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
           return targetInstance.TextWrapping;
       }

       private void set_919_Label_TextWrapping(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
            targetInstance.TextWrapping = (global::Microsoft.UI.Xaml.TextWrapping)Value;
       }

       private object get_920_Label_TextAlignment(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
           return targetInstance.TextAlignment;
       }

       private void set_920_Label_TextAlignment(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.Label targetInstance = (global::BellaLin.Framework.WinUI.Controls.Label)instance;
            targetInstance.TextAlignment = (global::Microsoft.UI.Xaml.TextAlignment)Value;
       }

       private object get_921_PasswordRevealingTextBox_Password(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox targetInstance = (global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox)instance;
           return targetInstance.Password;
       }

       private void set_921_PasswordRevealingTextBox_Password(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox targetInstance = (global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox)instance;
            targetInstance.Password = (string)Value;
       }

       private object get_922_PasswordRevealingTextBox_IsPasswordRevealing(object instance)
       {
           global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox targetInstance = (global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox)instance;
           return targetInstance.IsPasswordRevealing;
       }

       private void set_922_PasswordRevealingTextBox_IsPasswordRevealing(object instance, object Value)
       {
            global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox targetInstance = (global::BellaLin.Framework.WinUI.Controls.PasswordRevealingTextBox)instance;
            targetInstance.IsPasswordRevealing = (bool)Value;
       }

       private object get_923_WindowEx_WindowContent(object instance)
       {
           global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
           return targetInstance.WindowContent;
       }

       private void set_923_WindowEx_WindowContent(object instance, object Value)
       {
            global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
            targetInstance.WindowContent = Value;
       }

       private object get_924_WindowEx_MinWidth(object instance)
       {
           global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
           return targetInstance.MinWidth;
       }

       private void set_924_WindowEx_MinWidth(object instance, object Value)
       {
            global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
            targetInstance.MinWidth = (double)Value;
       }

       private object get_925_WindowEx_MinHeight(object instance)
       {
           global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
           return targetInstance.MinHeight;
       }

       private void set_925_WindowEx_MinHeight(object instance, object Value)
       {
            global::WinUIEx.WindowEx targetInstance = (global::WinUIEx.WindowEx)instance;
            targetInstance.MinHeight = (double)Value;
       }
    }
}

#pragma warning restore 1591
