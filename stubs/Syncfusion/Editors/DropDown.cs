// Stands in for the drop-down flyout, colour palette, key helper and automation peers of the Syncfusion WinUI editors
// library (Syncfusion.UI.Xaml.Editors DropDownFlyout, DropDownFlyoutPresenter, SfColorPalette, DateTimeHandler;
// Syncfusion.UI.Xaml.Automation.Peers) that 019's drop-downs name; the library needs a paid licence and is not served.
// Compiled into 019 (see EditorsTypes.cs).
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Syncfusion.UI.Xaml.Editors;
using Windows.System;
using Windows.UI.Core;

namespace Syncfusion.UI.Xaml.Editors
{
    /// <summary>The flyout of a drop-down; its presenter can show accept and decline buttons.</summary>
    public class DropDownFlyout : Flyout
    {
        private DropDownFlyoutPresenter? _presenter;
        private double _height = double.NaN;
        private bool _showSubmitButtons;

        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                if (_presenter != null)
                    _presenter.Height = value;
            }
        }

        public bool ShowSubmitButtons
        {
            get => _showSubmitButtons;
            set
            {
                _showSubmitButtons = value;
                if (_presenter != null)
                    _presenter.ShowSubmitButtons = value;
            }
        }

        /// <summary>The presenter the flyout shows its content in (made when the flyout first opens).</summary>
        public DropDownFlyoutPresenter? GetChild() => _presenter;

        protected override Control CreatePresenter()
        {
            _presenter = new DropDownFlyoutPresenter { Height = Height, ShowSubmitButtons = ShowSubmitButtons };
            return _presenter;
        }
    }

    /// <summary>Shows the flyout's content with an accept and a decline button under it, shown while <see cref="ShowSubmitButtons"/>.</summary>
    public class DropDownFlyoutPresenter : FlyoutPresenter
    {
        private readonly StackPanel _buttons;

        public DropDownFlyoutPresenter()
        {
            var accept = new Button { Content = "\u2713" };
            var decline = new Button { Content = "\u2715" };
            accept.Click += (_, _) => AcceptButtonClicked?.Invoke(this, EventArgs.Empty);
            decline.Click += (_, _) => DeclineButtonClicked?.Invoke(this, EventArgs.Empty);
            _buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Visibility = Visibility.Collapsed, Children = { accept, decline } };
            Grid.SetRow(_buttons, 1);
        }

        public event EventHandler? AcceptButtonClicked;
        public event EventHandler? DeclineButtonClicked;

        public bool ShowSubmitButtons
        {
            get => _buttons.Visibility == Visibility.Visible;
            set => _buttons.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        // The flyout's content is put in a grid above the buttons.
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is not UIElement content || content is Grid { Tag: DropDownFlyoutPresenter })
                return;
            Content = null;
            ((content as FrameworkElement)?.Parent as Panel)?.Children.Remove(content);
            (_buttons.Parent as Grid)?.Children.Remove(_buttons);
            var layout = new Grid { Tag = this, RowDefinitions = { new RowDefinition(), new RowDefinition { Height = GridLength.Auto } } };
            layout.Children.Add(content);
            layout.Children.Add(_buttons);
            Content = layout;
        }
    }

    /// <summary>A colour palette: holds the selected brush and reports its changes. It draws no swatches.</summary>
    public class SfColorPalette : Control, IDisposable
    {
        public static readonly DependencyProperty SelectedBrushProperty =
            DependencyProperty.Register(nameof(SelectedBrush), typeof(Brush), typeof(SfColorPalette),
                new PropertyMetadata(null, (d, e) => ((SfColorPalette)d).SelectedBrushChanged?.Invoke(d, new SelectedBrushChangedEventArgs((Brush)e.OldValue, (Brush)e.NewValue))));

        public event EventHandler<SelectedBrushChangedEventArgs>? SelectedBrushChanged;

        public Brush? SelectedBrush
        {
            get => (Brush?)GetValue(SelectedBrushProperty);
            set => SetValue(SelectedBrushProperty, value);
        }

        /// <summary>Takes the colours of the current theme; this palette shows no theme colours, so there is nothing to take.</summary>
        public void UpdateThemeBaseColor()
        {
        }

        public void Dispose()
        {
            SelectedBrushChanged = null;
        }
    }

    /// <summary>Reads the keyboard for the editors: key states and the character a key types.</summary>
    public class DateTimeHandler
    {
        public static CoreVirtualKeyStates GetVirtualKeyStates(VirtualKey key) => InputKeyboardSource.GetKeyStateForCurrentThread(key);

        /// <summary>The character the virtual key types (letters, digits, space) and whether it types one: { char, bool }.</summary>
        public object[] GetKeyCode(short keyCode)
        {
            var key = (VirtualKey)keyCode;
            bool shift = GetVirtualKeyStates(VirtualKey.Shift).HasFlag(CoreVirtualKeyStates.Down);
            if (key is >= VirtualKey.A and <= VirtualKey.Z)
            {
                char letter = (char)('a' + (key - VirtualKey.A));
                return new object[] { shift ? char.ToUpperInvariant(letter) : letter, true };
            }
            if (key is >= VirtualKey.Number0 and <= VirtualKey.Number9 && !shift)
                return new object[] { (char)('0' + (key - VirtualKey.Number0)), true };
            if (key is >= VirtualKey.NumberPad0 and <= VirtualKey.NumberPad9)
                return new object[] { (char)('0' + (key - VirtualKey.NumberPad0)), true };
            if (key == VirtualKey.Space)
                return new object[] { ' ', true };
            return new object[] { '\0', false };
        }
    }
}

namespace Syncfusion.UI.Xaml.Automation.Peers
{
    public class ComboBoxAutomationPeer : FrameworkElementAutomationPeer
    {
        public ComboBoxAutomationPeer(SfComboBox owner) : base(owner)
        {
        }

        public void RaiseSelectedItemChangedEvent() => RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementSelected);

        public void RaiseExpandCollpaseEvent()
        {
            bool open = ((SfComboBox)Owner).IsDropDownOpen;
            RaisePropertyChangedEvent(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
                open ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded,
                open ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
        }
    }

    public class DropDownColorPaletteAutomationPeer : FrameworkElementAutomationPeer
    {
        public DropDownColorPaletteAutomationPeer(SfDropDownColorPalette owner) : base(owner)
        {
        }
    }
}
