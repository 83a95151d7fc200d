using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Controls
{
    public sealed partial class MainUI : UserControl
    {
        // Cell of the log list: the source of a log record.
        private TextBlock CreateLogRecordSourceText()
        {
            var textBlock = new TextBlock();
            // OneTime: read once when the row gets its record; later changes are not shown.
            textBlock.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath("Source"),
                Converter = FindConverter("SourceConverter"),
                Mode = BindingMode.OneTime
            });
            return textBlock;
        }

        // Cell of the log list: the description of a log record.
        private TextBlock CreateLogRecordDescriptionText()
        {
            var textBlock = new TextBlock();
            textBlock.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath("Description"),
                Mode = BindingMode.OneTime
            });
            return textBlock;
        }

        // Cell of the event queue: the declarer of the contract.
        private TextBlock CreateEventQueueDeclarerText()
        {
            var textBlock = new TextBlock();
            // OneWay so the cell follows later changes to the declarer, unlike the OneTime log
            // cells.
            textBlock.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath("Contract.DeclarerOrDeclaringSide"),
                Converter = FindConverter("DeclarerConverter"),
                Mode = BindingMode.OneWay
            });
            return textBlock;
        }

#if false // repeats FindConverter of MainUI.PlayerGridCells.cs
        private IValueConverter FindConverter(string key)
        {
            // A converter in this control's own resources wins over an application resource with
            // the same key; a resource that is not an IValueConverter fails the cast.
            return (IValueConverter)(Resources.ContainsKey(key) ? Resources[key] : Application.Current.Resources[key]);
        }
#endif
    }
}
