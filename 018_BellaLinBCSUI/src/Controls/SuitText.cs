using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Controls;

/// <summary>
/// Attached property that renders a string containing Unicode suit glyphs
/// (♠ ♥ ♦ ♣) with suit-coloured <see cref="Run"/>s on a <see cref="TextBlock"/>.
///
/// Use it anywhere a bid label, result name, or named scenario shows suit
/// glyphs:
///
///     &lt;TextBlock local:SuitText.Source="{x:Bind TableLabel(table)}"/&gt;
///
/// The colours come from the SpadesBrush, HeartsBrush, DiamondsBrush and
/// ClubsBrush application resources.
/// </summary>
public static class SuitText
{
    public static readonly DependencyProperty SourceProperty =
        DependencyProperty.RegisterAttached(
            "Source", typeof(string), typeof(SuitText),
            new PropertyMetadata(null, OnSourceChanged));

    public static string? GetSource(DependencyObject obj) =>
        (string?)obj.GetValue(SourceProperty);

    public static void SetSource(DependencyObject obj, string? value) =>
        obj.SetValue(SourceProperty, value);

    private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TextBlock tb)
            return;

        string text = e.NewValue as string ?? string.Empty;

        // Existing runs are always cleared first, so a null or empty Source leaves the TextBlock
        // blank.
        tb.Inlines.Clear();
        if (text.Length == 0)
            return;

        var resources = Microsoft.UI.Xaml.Application.Current.Resources;
        // The indexer throws if a key is absent, unlike the TryGetValue lookup in StatusDot; a
        // present non-Brush value becomes null and that suit renders uncoloured.
        Brush? spades   = resources["SpadesBrush"]   as Brush;
        Brush? hearts   = resources["HeartsBrush"]   as Brush;
        Brush? diamonds = resources["DiamondsBrush"] as Brush;
        Brush? clubs    = resources["ClubsBrush"]    as Brush;

        var buffer = new System.Text.StringBuilder();
        Brush? currentBrush = null;

        void Flush()
        {
            if (buffer.Length == 0)
                return;

            var run = new Run { Text = buffer.ToString() };
            // Uncoloured runs keep no Foreground so they inherit the TextBlock's own colour.
            if (currentBrush is not null)
                run.Foreground = currentBrush;
            tb.Inlines.Add(run);
            buffer.Clear();
        }

        foreach (char ch in text)
        {
            Brush? next = ch switch
                          {
                              '♠' => spades,
                              '♥' => hearts,
                              '♦' => diamonds,
                              '♣' => clubs,
                              _ => null
                          };

            // Brushes are compared by reference, so consecutive glyphs of one suit share a run,
            // and plain text and any suit whose brush resource is missing both fall into the
            // uncoloured run.
            if (next != currentBrush)
            {
                Flush();
                currentBrush = next;
            }

            buffer.Append(ch);
        }

        // Writes out whatever remains after the last character, such as trailing plain text.
        Flush();
    }
}
