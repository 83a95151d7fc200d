/*
 * Shows a bridge hand record: the four hands suit by suit with honour count points, a
 * vulnerability badge colour, board and dealer text, and a double-dummy trick table. When the
 * Handrecord dependency property changes, OnHandChanged builds a HandContainer for each direction
 * and a list of DdRow values, stores them on the control, and refreshes the compiled bindings. It
 * then writes the hands into their TextBlocks as coloured runs and rebuilds the double-dummy grid,
 * and both steps read the properties set just before. Brushes and styles come from application
 * resources by key, and clicking the covered area sets IsRevealed.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Helpers;

using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;

using Windows.Foundation;

#endregion

#nullable enable

namespace BellaLin.BCS.UI.Controls;

public sealed partial class HandrecordControl : UserControl
{

    #region Design Pattern: Delegate, Event Handler, Dependency Property

    /// <summary>
    /// Default is null, and OnHandChanged runs only when the stored value actually changes, so
    /// assigning the same record again does not re-render.
    /// </summary>
    public static readonly DependencyProperty HandrecordProperty = DependencyProperty.Register(
        nameof(Handrecord),
        typeof(BridgeHandrecord),
        typeof(HandrecordControl),
        new PropertyMetadata(null, OnHandChanged)
    );

    #endregion

    #region Design Pattern: Private Members

    private static readonly SuitDescriptor suitDescriptor = SuitDescriptor.Instance;

    private static readonly CompactPlayerDirectionDescriptor directionDescriptor = CompactPlayerDirectionDescriptor.Instance;

    private static readonly CompactVulnerabilityDescriptor vulnerabilityDescriptor = CompactVulnerabilityDescriptor.Instance;

    #endregion

    #region Public Properties

    /// <summary>
    /// Compact direction labels, used both for binding and as the row headers of the double-dummy
    /// grid.
    /// </summary>
    public string North => directionDescriptor.GetDescription(PlayerDirection.North);
    public string East  => directionDescriptor.GetDescription(PlayerDirection.East);
    public string South => directionDescriptor.GetDescription(PlayerDirection.South);
    public string West  => directionDescriptor.GetDescription(PlayerDirection.West);

    // -----------------------------------------------------------------------------------------------------------------
    // Bridge Handrecord
    // -----------------------------------------------------------------------------------------------------------------

    public BridgeHandrecord Handrecord
    {
        get { return (BridgeHandrecord)GetValue(HandrecordProperty); }
        set { SetValue(HandrecordProperty, value); }
    }

    // -----------------------------------------------------------------------------------------------------------------
    // On Hand Changed
    // -----------------------------------------------------------------------------------------------------------------

    private static void OnHandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Leaves the previous rendering in place when the new value is null or the sender is not
        // this control type.
        if ((d as HandrecordControl)?.Handrecord is not { } handrecord)
        {
            return;
        }

        // A missing dictionary becomes empty, and All on an empty collection is true, so HCPs are
        // then hidden rather than shown as zeros.
        var hcps = handrecord.GetHonourCountPointsDictionary() ?? new Dictionary<PlayerDirection, int>();
        // Points are hidden only when every direction has zero, for example a record with no
        // cards, and are shown for all four hands otherwise.
        var hideHcps = hcps.Values.All(value => value == 0);
        // Spades are listed first and clubs last, the reverse of the double-dummy column order
        // built in BuildDoubleDummyRows.
        var displayOrder = new List<Suit> { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs };

        foreach (var direction in new[] { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West })
        {
            var handContainer = new HandContainer
            {
                DirectionSymbol = directionDescriptor.GetDescription(direction),
                HCPs = hideHcps ? "" : hcps.SafeGet(direction).ToString()
            };

            foreach (var suit in displayOrder)
            {
                // Each suit's cards are turned into a string with the Bridgemate3 symbol set, and
                // a void suit still gets its own line.
                var suitText = handrecord.GetSuit(direction, suit).ToSuitString(CardSymbols.Bridgemate3Symbols());

                handContainer.Suits.Add(new SuitContainer()
                {
                    SuitSymbol	= suitDescriptor.GetDescription(suit),
                    Suit       	= suitText,
                    SuitBrush  	= SuitBrushFor(suit)
                });
            }

            switch (direction)
            {
                case PlayerDirection.North: ((HandrecordControl)d).NorthHand = handContainer; break;
                case PlayerDirection.East:  ((HandrecordControl)d).EastHand  = handContainer; break;
                case PlayerDirection.South: ((HandrecordControl)d).SouthHand = handContainer; break;
                case PlayerDirection.West:  ((HandrecordControl)d).WestHand  = handContainer; break;
            }
        }

        // Runs after all four hands are assigned, so the badge, the rows and the binding refresh
        // see a complete state.
        var control = (HandrecordControl)d;
        control.VulnerabilityBadgeBrush = VulnerabilityBrushFor(handrecord.Vulnerability);

        control.DoubleDummyRows = BuildDoubleDummyRows(handrecord);

        // Refreshes the compiled bindings so they pick up the plain properties assigned above;
        // before the bindings exist the call is skipped.
        control.Bindings?.Update();
        control.RenderHands();
        control.RenderDoubleDummy();
    }

    /// <summary>
    /// Rebuilds the whole grid each time, with one column per denomination and one row per player,
    /// so each DdRow appears as a column rather than a row.
    /// </summary>
    private void RenderDoubleDummy()
    {
        // The named grid can be null before the XAML tree is set up, so rendering is skipped.
        if (gridDoubleDummy == null)
        {
            return;
        }

        gridDoubleDummy.Children.Clear();
        gridDoubleDummy.RowDefinitions.Clear();
        gridDoubleDummy.ColumnDefinitions.Clear();

        // With no rows the grid is left empty after clearing, which also wipes any earlier table.
        var rows = DoubleDummyRows ?? new List<DdRow>();
        if (rows.Count == 0)
        {
            return;
        }

        // Missing resources resolve to null; AddDdCell and AddDdHeaderFill then skip the style,
        // colour or fill.
        var cellStyle = Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue("BcsDoubleDummyTextStyle", out var s) ? s as Style : null;
        var headerBrush = Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue("BcsDoubleDummyHeaderTextBrush", out var h) ? h as Brush : null;
        var matrixBorderBrush = Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue("BcsMatrixHeaderBackgroundBrush", out var m) ? m as Brush : null;

        // A fixed 12-unit label column comes first, then a 13-unit column per denomination; five
        // denominations give six columns.
        gridDoubleDummy.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12) });
        foreach (var unused in rows)
        {
            gridDoubleDummy.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(13) });
        }

        // Five rows: the denomination header and North, South, East and West.
        for (var i = 0; i < 5; i++)
        {
            gridDoubleDummy.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        // Fill full cell reference bars with header bar colour (row 0 = denomination strip, column 0 = player strip).
        AddDdHeaderFill(row: 0, column: 0, rowSpan: 1, columnSpan: rows.Count + 1, background: matrixBorderBrush);
        // The fills are added before any text so the later TextBlocks draw on top; the two strips
        // overlap at cell (0,0).
        AddDdHeaderFill(row: 0, column: 0, rowSpan: 5, columnSpan: 1, background: matrixBorderBrush);

        for (var c = 0; c < rows.Count; c++)
        {
            AddDdCell(row: 0, column: c + 1, text: rows[c].Denomination, style: cellStyle, foreground: headerBrush);
        }

        // Players are listed North, South, East, West so each partnership sits on adjacent rows;
        // each entry pairs a label with a selector for that player's trick string.
        var rowValues = new[]
        {
            (North, (Func<DdRow, string>)(row => row.North)),
            (South, (Func<DdRow, string>)(row => row.South)),
            (East,  (Func<DdRow, string>)(row => row.East)),
            (West,  (Func<DdRow, string>)(row => row.West))
        };

        for (var r = 0; r < rowValues.Length; r++)
        {
            AddDdCell(row: r + 1, column: 0, text: rowValues[r].Item1, style: cellStyle, foreground: headerBrush);
            for (var c = 0; c < rows.Count; c++)
            {
                AddDdCell(row: r + 1, column: c + 1, text: rowValues[r].Item2.Invoke(rows[c]), style: cellStyle, foreground: null);
            }
        }
    }

    /// <summary>
    /// A null text becomes empty, and a null style or foreground leaves the TextBlock default,
    /// which the data cells use to skip the header colour.
    /// </summary>
    private void AddDdCell(int row, int column, string text, Style? style, Brush? foreground)
    {
        var textBlock = new TextBlock
        {
            Text = text ?? string.Empty
        };

        if (style != null)
        {
            textBlock.Style = style;
        }

        if (foreground != null)
        {
            textBlock.Foreground = foreground;
        }

        Grid.SetRow(textBlock, row);
        Grid.SetColumn(textBlock, column);
        gridDoubleDummy.Children.Add(textBlock);
    }

    /// <summary>
    /// With no brush nothing is added, so the header strips simply stay transparent.
    /// </summary>
    private void AddDdHeaderFill(int row, int column, int rowSpan, int columnSpan, Brush? background)
    {
        if (background == null)
        {
            return;
        }

        var fill = new Border
        {
            Background = background
        };

        Grid.SetRow(fill, row);
        Grid.SetColumn(fill, column);
        Grid.SetRowSpan(fill, rowSpan);
        Grid.SetColumnSpan(fill, columnSpan);
        gridDoubleDummy.Children.Add(fill);
    }

    private void RenderHands()
    {
        RenderHand(tbNorthHand, NorthHand);
        RenderHand(tbWestHand, WestHand);
        RenderHand(tbEastHand, EastHand);
        RenderHand(tbSouthHand, SouthHand);
    }

    /// <summary>
    /// Clears the old inlines first, so a hand without suits shows as blank.
    /// </summary>
    private static void RenderHand(TextBlock target, HandContainer? hand)
    {
        if (target == null)
        {
            return;
        }

        target.Inlines.Clear();
        if (hand?.Suits == null)
        {
            return;
        }

        for (var i = 0; i < hand.Suits.Count; i++)
        {
            var line = hand.Suits[i];
            target.Inlines.Add(new Run { Text = line.SuitSymbol, Foreground = line.SuitBrush });
            target.Inlines.Add(new Run { Text = " " + line.Suit });
            // A line break goes between suits but not after the last one; four suits give four
            // lines and three breaks.
            if (i < hand.Suits.Count - 1)
            {
                target.Inlines.Add(new LineBreak());
            }
        }
    }

    /// <summary>
    /// One entry per denomination in clubs, diamonds, hearts, spades, no-trump order, each holding
    /// the formatted trick count for all four declarers.
    /// </summary>
    private static List<DdRow> BuildDoubleDummyRows(BridgeHandrecord handrecord)
    {
        var denominations = new[]
        {
            (Denomination.Clubs, suitDescriptor.GetDescription(Suit.Clubs)),
            (Denomination.Diamonds, suitDescriptor.GetDescription(Suit.Diamonds)),
            (Denomination.Hearts, suitDescriptor.GetDescription(Suit.Hearts)),
            (Denomination.Spades, suitDescriptor.GetDescription(Suit.Spades)),
            (Denomination.NoTrump, DenominationDescriptor.Instance.GetDescription(Denomination.NoTrump))
        };

        return denominations.Select(d => new DdRow
        {
            Denomination = d.Item2,
            North = FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.North, d.Item1)),
            East  = FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.East, d.Item1)),
            South = FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.South, d.Item1)),
            West  = FormatTricks(handrecord.GetOptimalTricks(PlayerDirection.West, d.Item1))
        }).ToList();
    }

    /// <summary>
    /// Converts tricks to a contract level above book: 9 tricks gives "3" and 13 gives "7", while 6
    /// or fewer, or null, shows a dash.
    /// </summary>
    private static string FormatTricks(int? tricks)
    {
        return tricks is > 6 ? (tricks.Value - 6).ToString() : "–";
    }

    private static Brush? SuitBrushFor(Suit suit)
    {
        var res = Microsoft.UI.Xaml.Application.Current.Resources;
        // An unlisted suit falls back to the spades brush.
        var key = suit switch
        {
            Suit.Spades   => "BcsSpadesBrush",
            Suit.Hearts   => "BcsHeartsBrush",
            Suit.Diamonds => "BcsDiamondsBrush",
            Suit.Clubs    => "BcsClubsBrush",
            _             => "BcsSpadesBrush"
        };

        // The resource indexer is used directly, and a resource that is not a Brush becomes null.
        return res[key] as Brush;
    }

    private static Brush? VulnerabilityBrushFor(VulnerabilityFlags vulnerability)
    {
        var res = Microsoft.UI.Xaml.Application.Current.Resources;
        // Any value other than the three listed, such as no vulnerability, uses the off-white
        // brush.
        var key = vulnerability switch
        {
            VulnerabilityFlags.NorthSouth => "BcsVulnNorthSouthBrush",
            VulnerabilityFlags.EastWest   => "BcsVulnEastWestBrush",
            VulnerabilityFlags.Both       => "BcsVulnAllBrush",
            _                             => "BcsOffWhiteBrush"
        };

        return res[key] as Brush;
    }

    #endregion

    #region Design Pattern: Local Event Handling

    /// <summary>
    /// Starts false and is set only by the covered-area click; nothing in this class sets it back.
    /// </summary>
    public bool IsRevealed
    {
        get => (bool)GetValue(IsRevealedProperty);
        set => SetValue(IsRevealedProperty, value);
    }

    public static readonly DependencyProperty IsRevealedProperty =
        DependencyProperty.Register(nameof(IsRevealed), typeof(bool), typeof(HandrecordControl), new PropertyMetadata(false));

    public bool HideDoubleDummy
    {
        get => (bool)GetValue(HideDoubleDummyProperty);
        set => SetValue(HideDoubleDummyProperty, value);
    }

    public static readonly DependencyProperty HideDoubleDummyProperty =
        DependencyProperty.Register(nameof(HideDoubleDummy), typeof(bool), typeof(HandrecordControl), new PropertyMetadata(false));

    /// <summary>
    /// Reveals the hands once; later clicks have no further effect.
    /// </summary>
    private void CoveredArea_Click(object sender, RoutedEventArgs e)
    {
        IsRevealed = true;
    }

    /// <summary>
    /// Board, dealer and vulnerability text are blank while this is true, so none of them read a
    /// missing record.
    /// </summary>
    public bool IsEmptyHandrecord => Handrecord == null || Handrecord.IsEmpty;

    public string BoardText   => IsEmptyHandrecord ? "" : string.Format(SafeResourceLoader.Instance.GetString("Handrecord_Text_Board"), Handrecord.BoardNumber);

    /// <summary>
    /// The dealer is derived from the board number and shown with its compact direction label
    /// inside the localized format string.
    /// </summary>
    public string DealerText  => IsEmptyHandrecord ? "" : string.Format(SafeResourceLoader.Instance.GetString("Handrecord_Text_Dealer"), directionDescriptor.GetDescription(Handrecord.BoardNumber!.Value.GetDealer()));

    public string VulnerabilityText => IsEmptyHandrecord ? "" : vulnerabilityDescriptor.GetDescription(Handrecord.Vulnerability);

    /// <summary>
    /// Plain auto-properties; OnHandChanged assigns them before Bindings.Update so the refresh
    /// shows the new values.
    /// </summary>
    public Brush? VulnerabilityBadgeBrush { get; set; }

    public List<DdRow>? DoubleDummyRows { get; set; }

    #endregion

    public HandrecordControl()
    {
        InitializeComponent();
    }

    #region Hands

    /// <summary>
    /// Filled by OnHandChanged and read by RenderHands; they stay null until a record is first
    /// assigned, and RenderHand then shows a blank hand.
    /// </summary>
    public HandContainer? NorthHand { get; set; }
   
    public HandContainer? EastHand { get; set; }
   
    public HandContainer? SouthHand { get; set; }
   
    public HandContainer? WestHand { get; set; }

    #endregion
}
