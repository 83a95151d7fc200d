using System.Drawing;
using System.IO;

using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;

using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

using WinColor = Windows.UI.Color;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class OptionsDialogControl : UserControl {
    public OptionsDialogControl() {
        this.InitializeComponent();
        BindUseApplicationSettings(Bridgemate3ApplicationSettingsRadioButton, Bridgemate3ProfileSettingsRadioButton, "Bridgemate3Server");
        BindUseApplicationSettings(Bridgemate2ApplicationSettingsRadioButton, Bridgemate2ProfileSettingsRadioButton, "Bridgemate2Server");
    }

    // The first button is checked when the server uses the application settings, the second when it uses a profile.
    private void BindUseApplicationSettings(RadioButton applicationSettingsButton, RadioButton profileSettingsButton, string serverPropertyName) {
        // The path is resolved against this control, so it only yields a value once Viewmodel and
        // the named server property are set.
        var path = $"Viewmodel.{serverPropertyName}.UseApplicationSettings";
        applicationSettingsButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.TwoWay
        });
        // Binds the same source path as the first button, inverted, so exactly one button reflects
        // the setting; two-way lets checking either button write UseApplicationSettings back.
        profileSettingsButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding {
            Source = this,
            Path = new PropertyPath(path),
            Mode = BindingMode.TwoWay,
            Converter = LookupConverter("NotConverter")
        });
    }

    /// <summary>
    /// Checks the control's own resources first, then falls back to the application resources; the
    /// application lookup throws if the key is absent there too.
    /// </summary>
    private IValueConverter LookupConverter(string key) {
        if (Resources.TryGetValue(key, out var converter)) {
            return (IValueConverter)converter;
        }
        return (IValueConverter)Application.Current.Resources[key];
    }

}
