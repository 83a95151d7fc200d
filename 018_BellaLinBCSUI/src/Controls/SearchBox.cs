// The search field of the main screen's player and ranking lists, written from its callers (MainUI's Connect and
// search handlers): a text box that reports each change of its text.
using Microsoft.UI.Xaml.Controls;

namespace BellaLin.BCS.UI.Controls;

public sealed class SearchBox : TextBox
{
    public event EventHandler<string> SearchChanged;

    public SearchBox()
    {
        TextChanged += (_, _) => SearchChanged?.Invoke(this, Text);
    }
}
