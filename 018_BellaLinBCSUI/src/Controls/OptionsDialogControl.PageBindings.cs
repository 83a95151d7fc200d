/*
 * Ties the options dialog's pages and buttons to the viewmodel in code rather than in markup.
 * Every binding takes this control as its source, and its path starts at the control's Viewmodel
 * property. InitializeBindings calls the helpers in turn. BindProfiles and
 * BindUseApplicationSettings build the same paths for either server by putting the server's
 * property name into them. Bind and LookupConverter serve every binding. The only two-way bindings
 * are the radio buttons', so a click there writes back to the server viewmodel.
 */
using System.Drawing;
using System.IO;

using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Controls;
using BellaLin.Framework.WinUI.Viewmodels;

using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

using WinColor = Windows.UI.Color;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl : UserControl {
    // The page bindings, set going when the control loads (see the constructor in OptionsDialogControl.xaml.cs).
    private void InitializeBindings() {
        // For example, "Bridgemate3Server" makes both buttons bind to
        // Viewmodel.Bridgemate3Server.UseApplicationSettings.
        BindUseApplicationSettings(Bridgemate3ApplicationSettingsRadioButton, Bridgemate3ProfileSettingsRadioButton, "Bridgemate3Server");
        BindUseApplicationSettings(Bridgemate2ApplicationSettingsRadioButton, Bridgemate2ProfileSettingsRadioButton, "Bridgemate2Server");
        // The profile choice is open only once an event is loaded; the application settings at any time.
        Bind(Bridgemate3ProfileSettingsRadioButton, Control.IsEnabledProperty, "Viewmodel.HasEventBeenLoaded");
        Bind(Bridgemate2ProfileSettingsRadioButton, Control.IsEnabledProperty, "Viewmodel.HasEventBeenLoaded");

        // Some pages get the whole viewmodel, others a sub-viewmodel or settings object reached
        // through it. The page control's own property decides which it expects, so a path change
        // must match that type.
        Bind(BridgemateAppOptions, BridgemateAppOptionsControl.ViewmodelProperty, "Viewmodel");
        Bind(GeneralOptions, GeneralOptionsControl.ViewmodelProperty, "Viewmodel");
        Bind(DataConnectorOptions, DataConnectorOptionsControl.ViewmodelProperty, "Viewmodel");
        Bind(ScoringSettings, StackedSettingsControl.SettingsProperty, "Viewmodel.ScoreSettingsViewmodel.Settings");
        Bind(SuspiciousContractSettings, SuspiciousContractSettingsControl.ViewmodelProperty, "Viewmodel.SuspicousContractSettingsViewmodel");
        Bind(PagersOptions, PagersControl.ViewmodelProperty, "Viewmodel.PagersViewmodel");
        Bind(RoundTimersOptions, RoundTimersOptionsControl.ViewmodelProperty, "Viewmodel");
        Bind(LiveResultsOptions, LiveResultsOptionsControl.ViewmodelProperty, "Viewmodel");
        Bind(LoggingOptions, ApplicationSettingsControl.ViewmodelProperty, "Viewmodel");

        // Both paths run through SelectedProfile, so these settings follow the profile selected in
        // the list bound below.
        Bind(Bm3Settings, StackedSettingsControl.SettingsProperty, "Viewmodel.Bridgemate3Server.SelectedProfile.Settings");
        Bind(Bm3PushSettingsButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate3Server.PushSettingsToServerCommand");
        Bind(Bm3PushSettingsText, TextBlock.TextProperty, "Viewmodel.Bridgemate3Server.PushSettingsToServerCommand.CurrentCommandDescription");
        Bind(Bm2Settings, StackedSettingsControl.SettingsProperty, "Viewmodel.Bridgemate2Server.SelectedProfile.Settings");
        Bind(Bm2PushSettingsButton, ButtonBase.CommandProperty, "Viewmodel.Bridgemate2Server.PushSettingsToServerCommand");
        Bind(Bm2PushSettingsText, TextBlock.TextProperty, "Viewmodel.Bridgemate2Server.PushSettingsToServerCommand.CurrentCommandDescription");
        // A rail entry shows only for a server that is there.
        Bind(Bm2RailItem, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate2Server", "BoolToVisConverter");
        Bind(Bm3RailItem, UIElement.VisibilityProperty, "Viewmodel.HasBridgemate3Server", "BoolToVisConverter");

        // The items first, so that the selected item is found among them.
        Bind(RoundTimerList, ItemsControl.ItemsSourceProperty, "Viewmodel.BridgeTimerWrapperViewmodels");
        Bind(RoundTimerList, Selector.SelectedItemProperty, "Viewmodel.SelectedRoundTimer");
        Bind(AddRoundTimerButton, ButtonBase.CommandProperty, "Viewmodel.AddBridgeTimerCommand");
        // BindProfiles keeps the same order as the round timers, binding ItemsSource before
        // SelectedItem.
        BindProfiles(Bm3ProfileList, Bm3CopyProfileButton, Bm3ImportProfileButton, Bm3ImportProfileText, Bm3ExportProfileMenuItem, "Bridgemate3Server");
        BindProfiles(Bm2ProfileList, Bm2CopyProfileButton, Bm2ImportProfileButton, Bm2ImportProfileText, Bm2ExportProfileMenuItem, "Bridgemate2Server");
        // Clicks on the profiles panel still reach it while the import flyout is open.
        Bm3ImportProfileFlyout.OverlayInputPassThroughElement = Bm3ProfilesPanel;
        Bm2ImportProfileFlyout.OverlayInputPassThroughElement = Bm2ProfilesPanel;
    }

    // A server's profile list, its selection and the profile commands.
    private void BindProfiles(ListView profileList, Button copyButton, Button importButton, TextBlock importText, MenuFlyoutItem exportItem, string serverPropertyName) {
        // With "Bridgemate2Server" this gives Viewmodel.Bridgemate2Server, and each line below
        // adds one member to it.
        var server = $"Viewmodel.{serverPropertyName}";
        Bind(profileList, ItemsControl.ItemsSourceProperty, $"{server}.NotDeletedSettingProfiles");
        Bind(profileList, Selector.SelectedItemProperty, $"{server}.SelectedProfile");
        Bind(copyButton, ButtonBase.CommandProperty, $"{server}.CopyProfileCommand");
        Bind(importButton, ButtonBase.CommandProperty, $"{server}.ImportProfileCommand");
        Bind(importText, TextBlock.TextProperty, $"{server}.ImportProfileCommand.CurrentCommandDescription");
        Bind(exportItem, MenuFlyoutItem.CommandProperty, $"{server}.ExportProfileCommand");
    }

    // A one-way binding to a path below this control.
    private void Bind(FrameworkElement target, DependencyProperty property, string path, string converterKey = null) {
        // Mode is left at the Binding default, which is one-way. Setting Source to this makes the
        // path start at this control, not at the DataContext.
        target.SetBinding(property, new Binding {
            Source = this,
            Path = new PropertyPath(path),
            Converter = converterKey == null ? null : LookupConverter(converterKey)
        });
    }

    // The first button is checked when the server uses the application settings, the second when it uses a profile.
    private void BindUseApplicationSettings(RadioButton applicationSettingsButton, RadioButton profileSettingsButton, string serverPropertyName) {
        var path = $"Viewmodel.{serverPropertyName}.UseApplicationSettings";
        applicationSettingsButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.TwoWay
        });
        // Both buttons read and write the same value. NotConverter must work in both directions,
        // because a two-way binding sends the button's state back through ConvertBack.
        profileSettingsButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.TwoWay,
            Converter = LookupConverter("NotConverter")
        });
    }

    private IValueConverter LookupConverter(string key) {
        // This control's own resources win over an application resource with the same key. A
        // resource that isn't an IValueConverter throws at the cast.
        if (Resources.TryGetValue(key, out var converter)) {
            return (IValueConverter)converter;
        }
        return (IValueConverter)Application.Current.Resources[key];
    }

}
