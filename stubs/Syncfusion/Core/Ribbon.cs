// Stands in for the ribbon's more-commands list entry (Syncfusion.UI.Xaml.Ribbon.MoreCommandsDialogModel), which no
// folder holds; the library needs a paid licence and is not served.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Syncfusion.UI.Xaml.Ribbon
{
    /// <summary>A command listed in the ribbon's more-commands dialog: its text, icon and the ribbon item it stands for.</summary>
    public class MoreCommandsDialogModel
    {
        public MoreCommandsDialogModel(string content, IconElement? icon, FrameworkElement ribbonElement)
        {
            Content = content;
            Icon = icon;
            RibbonElement = ribbonElement;
        }

        public string Content { get; }
        public IconElement? Icon { get; }
        public FrameworkElement RibbonElement { get; }
    }
}
