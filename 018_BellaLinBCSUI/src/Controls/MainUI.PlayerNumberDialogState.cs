// The part of MainUI's PlayerNumberDialogState that no file holds, written from its callers (MainUI.PlayerNumberDialogAndUpdateLinks.cs):
// the dialog's fields and the handlers ShowPlayerNumberDialogAsync attaches.
using BellaLin.BCS.UI.Viewmodels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace BellaLin.BCS.UI.Controls;

public sealed partial class MainUI
{
    private sealed partial class PlayerNumberDialogState
    {
        public MainUI owner;
        public ObservableSeat row;
        public bool useServer;
        public TextBox numberBox;
        public TextBlock previewText;
        public ContentDialog dialog;
        public string resolvedFirstName;
        public string resolvedLastName;
        public bool resolvedForCurrentNumber;
        public bool applied;

        public async void OnLookUpClicked(object sender, RoutedEventArgs e)
        {
            await LookUpAsync();
            resolvedForCurrentNumber = true;
        }

        // A new number has not been looked up yet: Apply looks it up first.
        public void OnNumberBoxTextChanged(object sender, TextChangedEventArgs e) => resolvedForCurrentNumber = false;

        // Enter in the number box looks the number up, as the Look Up button does.
        public async void OnNumberBoxKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key != VirtualKey.Enter)
                return;
            e.Handled = true;
            await LookUpAsync();
            resolvedForCurrentNumber = true;
        }
    }
}
