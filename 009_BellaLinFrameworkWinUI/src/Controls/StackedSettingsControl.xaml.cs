/*
 * Exposes a bindable Settings list and mirrors it into ObservableSettings for the XAML to bind to.
 * When Settings changes, the static callback swaps in a fresh copy and raises PropertyChanged.
 * Later edits to the original list don't show up until Settings is reassigned.
 */
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace BellaLin.Framework.WinUI.Controls
{
    public sealed partial class StackedSettingsControl
        : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
            nameof(Settings),
            typeof(List<SettingViewmodel>),
            typeof(StackedSettingsControl),
            new PropertyMetadata(null, OnSettingsChanged));

        public ObservableCollection<SettingViewmodel> ObservableSettings { get; private set; } = new ObservableCollection<SettingViewmodel>();

        public StackedSettingsControl()
        {
            InitializeComponent();
        }

        public List<SettingViewmodel> Settings
        {
            get => (List<SettingViewmodel>)GetValue(SettingsProperty);
            set => SetValue(SettingsProperty, value);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static void OnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (StackedSettingsControl)d;
            // A null new value becomes an empty collection, so bindings never get null.
            var settings = (List<SettingViewmodel>?)e.NewValue ?? new List<SettingViewmodel>();

            // The collection instance is replaced, not refilled, so the notification below is
            // needed or bindings keep showing the old collection.
            control.ObservableSettings = new ObservableCollection<SettingViewmodel>(settings);
            control.OnPropertyChanged(nameof(ObservableSettings));
        }
    }
}
