/*
 * Exposes a list of setting viewmodels as a dependency property, mirrors it into an observable
 * collection for binding, and tracks one selected setting. Assigning Settings triggers the change
 * callback, which rebuilds the collection, raises its change notice and then selects the first
 * entry.
 */
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace BellaLin.Framework.WinUI.Controls;

public sealed partial class SettingsControl : UserControl, INotifyPropertyChanged
{
    public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
        nameof(Settings),
        typeof(List<SettingViewmodel>),
        typeof(SettingsControl),
        new PropertyMetadata(null, OnSettingsChanged));

    private SettingViewmodel? _selectedSetting;

    public SettingsControl()
    {
        InitializeComponent();
    }

    public List<SettingViewmodel> Settings
    {
        get => (List<SettingViewmodel>) GetValue(SettingsProperty);
        set => SetValue(SettingsProperty, value);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public ObservableCollection<SettingViewmodel> ObservableSettings { get; set; }

    public SettingViewmodel? SelectedSetting
    {
        get => _selectedSetting;
        set
        {
            // Skips only when both values are non-null and the same instance, so assigning null
            // twice still raises the notification.
            if (value is not null && _selectedSetting is not null && ReferenceEquals(value, _selectedSetting))
                return;
            _selectedSetting = value;
            OnPropertyChanged(nameof(SelectedSetting));
        }
    }

    private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = d as SettingsControl;
        // A null list becomes empty, so the selection below ends as null.
        var settings = (List<SettingViewmodel>)e.NewValue ?? new List<SettingViewmodel>();
        // The collection holds a copy of the items, so later edits to the original list do not
        // reach it.
        control!.ObservableSettings = new ObservableCollection<SettingViewmodel>(settings);
        control.OnPropertyChanged(nameof(ObservableSettings));
        control.SelectedSetting = settings.FirstOrDefault();
    }
}
