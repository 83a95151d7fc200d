/*
 * Content container for a ribbon section that collapses its header text element when Header is
 * null or empty. It checks again whenever Header changes and when the template is applied.
 */
using Microsoft.UI.Xaml;

namespace BellaLin.Framework.WinUI.Controls
{
    public sealed class RibbonGroup : global::Microsoft.UI.Xaml.Controls.ContentControl
    {
        public RibbonGroup()
        {
            DefaultStyleKey = typeof(RibbonGroup);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        private static void OnHeaderChanged(
            global::Microsoft.UI.Xaml.DependencyObject d,
            global::Microsoft.UI.Xaml.DependencyPropertyChangedEventArgs e)
        {
            ((RibbonGroup)d).UpdateHeaderVisibility();
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateHeaderVisibility();
        }

        /// <summary>
        /// GetTemplateChild gives null before the template is applied or when the template has no
        /// HeaderText element, and the method then returns quietly. OnApplyTemplate calls it again,
        /// so a Header set earlier still takes effect.
        /// </summary>
        private void UpdateHeaderVisibility()
        {
            if (GetTemplateChild("HeaderText") is not global::Microsoft.UI.Xaml.FrameworkElement headerText)
            {
                return;
            }
            headerText.Visibility = string.IsNullOrEmpty(Header)
                ? global::Microsoft.UI.Xaml.Visibility.Collapsed
                : global::Microsoft.UI.Xaml.Visibility.Visible;
        }

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                nameof(Header),
                typeof(string),
                typeof(RibbonGroup),
                new PropertyMetadata(string.Empty, OnHeaderChanged));
    }
}
