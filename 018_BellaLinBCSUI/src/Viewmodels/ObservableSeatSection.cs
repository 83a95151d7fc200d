/*
 * Holds one section's seats for display, with refresh and visibility flags that notify only when
 * their value actually changes.
 */
using System.Collections.Generic;
using System.Linq;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels
{
  public class ObservableSeatSection : NotifyingObject, IBusyContext
  {
    private bool _isRefreshing;
    private bool _isSectionVisible;

    public bool IsRefreshing
    {
      get => _isRefreshing;
      set
      {
        if (_isRefreshing == value)
        {
          return;
        }

        _isRefreshing = value;
        OnPropertyChanged();
      }
    }

    public ObservableSeatSection(string sectionLetters, IEnumerable<ObservableSeat> records)
    {
      SectionLetters = sectionLetters;
      Records = new RangeObservableCollection<ObservableSeat>(records);
    }

    public string SectionLetters { get; }

    /// <summary>
    /// Plain property with no change notification.
    /// </summary>
    public bool IsAllSection { get; set; }

    public RangeObservableCollection<ObservableSeat> Records { get; }

    public bool IsSectionVisible
    {
      get => _isSectionVisible;
      set
      {
        if (_isSectionVisible == value)
        {
          return;
        }

        _isSectionVisible = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Replaces the contents of the existing collection instance rather than assigning a new one,
    /// so bindings to Records stay attached; the input is materialised into a list first.
    /// </summary>
    public void SetRecords(IEnumerable<ObservableSeat> records)
    {
      Records.ReplaceRange(records.ToList());
    }
  }
}
