/*
 * A WinUI user control that gives XAML a fixed list of three labeled integer options and a
 * bindable settings view model, and reports endpoint selection as unavailable.
 */
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Framework.WinUI.Commands;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using System.Collections.Generic;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class AppSettingsControl : UserControl
    {
        /// <summary>
        /// Each instance builds its own list, pairing labels with values 1 to 3.
        /// </summary>
        public List<ItemDataClass<string, int>> Indices { get; } = [

            ItemDataClass.Create<string, int>("Dev", 1),
            ItemDataClass.Create<string, int>("Test", 2),
            ItemDataClass.Create<string, int>("Production", 3)

            ];
        public AppSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null, so Viewmodel stays null until a binding or caller sets it; no change
        /// callback runs.
        /// </summary>
        public static readonly DependencyProperty ViewmodelProperty = DependencyProperty.Register(nameof(Viewmodel), typeof(AppSettingsViewmodel), typeof(AppSettingsControl), new PropertyMetadata(null));
        public AppSettingsViewmodel Viewmodel
        {
            get => (AppSettingsViewmodel)GetValue(ViewmodelProperty);
            set => SetValue(ViewmodelProperty, value);
        }
        /// <summary>
        /// A plain constant property, so bindings to it never receive change notifications.
        /// </summary>
        public bool CanSelectEndpoint => false;

    }
}
