/*
 * Turns a grid of nullable integer results for a bridge deal into nested observable string
 * collections for data binding, with each row headed by a denomination label.
 * SetResultsByDenomination is the entry point. It fills the string view and keeps the numeric
 * array, and it can optionally raise PropertyChanged. The smaller classes are plain property bags
 * for hands, boards, per-denomination results and candidate plays.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridge.Net5.Interfaces;
using Microsoft.VisualBasic;

public class DDSViewModel : INotifyPropertyChanged
{
    public delegate void ContinuationsCalculatedEventHandler();

    /// <summary>
    /// String view of the results, one inner collection per row. SetResultsByDenomination writes it
    /// directly, with no notification, when notify is false.
    /// </summary>
    private ObservableCollection<ObservableCollection<string>> m_resultsByDenomination;

    /// <summary>
    /// Holds the same array that was passed to SetResultsByDenomination, kept by reference. Later
    /// writes by the caller show through ResultsByDenominationNumeric.
    /// </summary>
    private int?[,] _resultsByDenominationNumeric;

    private ObservableCollection<Continuation> _continuations;

    public ObservableCollection<HandRepresentation> Hands { get; set; }

    public BoardRepresentation Board { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;

    public event ContinuationsCalculatedEventHandler ContinuationsCalculated;

    public DDSViewModel()
    {
        // The four hands on Board start out null, and Hands is not set here either.
        Board = new BoardRepresentation();
    }

    private void NotifyPropertyChanged(string propertyName)
    {
        // With no subscribers the event is null, so the notification is skipped.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// results must be at least 4 by 4, because rows and columns 0 to 3 are read below. A smaller
    /// array throws IndexOutOfRangeException after the string view has already been replaced. When
    /// notify is false, bound views are not told of the change.
    /// </summary>
    public void SetResultsByDenomination(int?[,] results, bool notify = true)
    {
        ObservableCollection<ObservableCollection<string>> x = ToObservableCollectionOfObservableCollection(results);
        if (notify)
            ResultsByDenomination = x;
        else
            m_resultsByDenomination = x;

        for (int ii = 0; ii < 4; ii++)
        {
            int?[] temp = new int?[4] { results[ii, 0], results[ii, 1], results[ii, 2], results[ii, 3] };
            results[ii, 0] = results[ii, 0];
            results[ii, 1] = results[ii, 1];
            results[ii, 2] = results[ii, 2];
            results[ii, 3] = results[ii, 3];
            results[ii, 0] = temp[0];
            results[ii, 1] = temp[1];
            results[ii, 2] = temp[2];
            results[ii, 3] = temp[3];
        }

        _resultsByDenominationNumeric = results;
    }

    public ObservableCollection<ObservableCollection<string>> ResultsByDenomination
    {
        get
        {
            return m_resultsByDenomination;
        }
        set
        {
            m_resultsByDenomination = value;
            NotifyPropertyChanged("ResultsByDenomination");
        }
    }

    public int?[,] ResultsByDenominationNumeric
    {
        get
        {
            return _resultsByDenominationNumeric;
        }
    }

    public ObservableCollection<Continuation> Continuations
    {
        get
        {
            return _continuations;
        }
        set
        {
            // Unlike ResultsByDenomination, setting this raises no PropertyChanged.
            _continuations = value;
        }
    }

    /// <summary>
    /// Each row x becomes one inner collection: first a label for x (0 NoTrump, 1 Spades, 2 Hearts,
    /// 3 Diamonds, 4 Clubs), then every column as text. Rows past 4 get no label. A null entry
    /// becomes an empty string. For example, if row 2 of a 5 by 4 array is {8, null, 9, 7}, it
    /// becomes the hearts label followed by "8", "", "9", "7".
    /// </summary>
    public ObservableCollection<ObservableCollection<string>> ToObservableCollectionOfObservableCollection(int?[,] TwoDArray)
    {
        ObservableCollection<ObservableCollection<string>> SecondaryCollectionOfObservables = new ObservableCollection<ObservableCollection<string>>();
        ObservableCollection<string> primaryCollection;
        DenominationDescriptor descriptor = DenominationDescriptor.Instance;
        // UBound returns the highest index of the first dimension, so the loop includes that
        // index. The inner call reads dimension 2.
        for (int x = 0; x <= Information.UBound(TwoDArray); x++)
        {
            primaryCollection = new ObservableCollection<string>();
            switch (x)
            {
                case 1:
                    primaryCollection.Add(descriptor.GetDescription(Denomination.Spades, ""));
                    break;
                case 2:
                    primaryCollection.Add(descriptor.GetDescription(Denomination.Hearts, ""));
                    break;
                case 3:
                    primaryCollection.Add(descriptor.GetDescription(Denomination.Diamonds, ""));
                    break;
                case 4:
                    primaryCollection.Add(descriptor.GetDescription(Denomination.Clubs, ""));
                    break;
                case 0:
                    primaryCollection.Add(descriptor.GetDescription(Denomination.NoTrump, ""));
                    break;
            }
            for (int y = 0; y <= Information.UBound(TwoDArray, 2); y++)
                primaryCollection.Add(TwoDArray[x, y].ToString());
            SecondaryCollectionOfObservables.Add(primaryCollection);
        }
        return SecondaryCollectionOfObservables;
    }
}

public class HandRepresentation
{
    public string Spades { get; set; }

    public string Hearts { get; set; }

    public string Diamonds { get; set; }

    public string Clubs { get; set; }

    public string Player { get; set; }
}

public class BoardRepresentation
{
    public HandRepresentation North { get; set; }

    public HandRepresentation East { get; set; }

    public HandRepresentation South { get; set; }

    public HandRepresentation West { get; set; }
}

public class PlayerResultRepresentation
{
    public short Clubs { get; set; }

    public short Diamonds { get; set; }

    public short Hearts { get; set; }

    public short Spades { get; set; }

    public short NoTrump { get; set; }
}

public class BoardResultRepresentation
{
    public PlayerResultRepresentation North { get; set; }

    public PlayerResultRepresentation East { get; set; }

    public PlayerResultRepresentation South { get; set; }

    public PlayerResultRepresentation West { get; set; }
}

/// <summary>
/// One candidate card, with its suit and the trick count stored for it.
/// </summary>
public class Continuation
{
    public Suit Suit { get; set; }

    public CardFlags Card { get; set; }

    public int Tricks { get; set; }
}
