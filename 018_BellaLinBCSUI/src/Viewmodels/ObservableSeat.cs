/*
 * Wraps a player registration record for editing, reading and writing fields straight through to
 * it and raising change notifications for each property and any value derived from it. A seat is
 * editable in round 1 or earlier, or whenever players per round are allowed. It can be removed
 * only when editable and at least one of player number, first name or last name holds text.
 */
using System;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.UI.EnumDescription;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservableSeat : NotifyingObject
{
  /// <summary>
  /// Setters write into this record instance, so changes show in any other holder of the same
  /// object.
  /// </summary>
  private readonly PlayerRegistrationRecord _record;
  private int? _pairNumber;
  private bool _allowsPlayersPerRound;

  public ObservableSeat(PlayerRegistrationRecord record)
  {
    _record = record;
  }

  /// <summary>
  /// Name and number setters also notify CanBeRemoved, which depends on them.
  /// </summary>
  public string FirstName
  {
    get => _record.FirstName;
    set
    {
      if (_record.FirstName == value)
      {
        return;
      }

      _record.FirstName = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(CanBeRemoved));
    }
  }

  public string LastName
  {
    get => _record.LastName;
    set
    {
      if (_record.LastName == value)
      {
        return;
      }

      _record.LastName = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(CanBeRemoved));
    }
  }

  public string PlayerNumber
  {
    get => _record.PlayerNumber;
    set
    {
      if (_record.PlayerNumber == value)
      {
        return;
      }

      _record.PlayerNumber = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(CanBeRemoved));
    }
  }

  public PlayerRegistrationStatus Status
  {
    get => _record.Status;
    set
    {
      if (_record.Status == value)
      {
        return;
      }

      _record.Status = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(StatusDescription));
    }
  }

  /// <summary>
  /// Derived from Status, so the Status setter notifies it too.
  /// </summary>
  public string StatusDescription => PlayerRegistrationStatusTextDescriptor.Instance.GetDescription(_record.Status);

  public string SectionLetters
  {
    get => _record.SectionLetters;
    set
    {
      if (_record.SectionLetters == value)
      {
        return;
      }

      _record.SectionLetters = value;
      OnPropertyChanged();
    }
  }

  public int TableNumber
  {
    get => _record.TableNumber;
    set
    {
      if (value == _record.TableNumber)
      {
        return;
      }

      _record.TableNumber = value;
      OnPropertyChanged();
    }
  }

  public B3I_Direction Position
  {
    get => _record.Position;
    set
    {
      if (value == _record.Position)
      {
        return;
      }

      _record.Position = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(PositionSortOrder));
    }
  }

  public string PositionDescription => _record.PositionDescription;

  /// <summary>
  /// Derived from Position, so the Position setter notifies it.
  /// </summary>
  public int PositionSortOrder => _record.Position.ToPairRelatedPosition();
  public int RoundNumber
  {
    get => _record.RoundNumber;
    set
    {
      if (value == _record.RoundNumber)
      {
        return;
      }

      _record.RoundNumber = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(IsEditable));
      OnPropertyChanged(nameof(IsReadOnly));
      OnPropertyChanged(nameof(CanBeRemoved));
    }
  }

  public DateTime DateTime
  {
    get => _record.DateTime;
    set
    {
      if (value == _record.DateTime)
      {
        return;
      }

      _record.DateTime = value;
      OnPropertyChanged();
    }
  }

  public B3I_Source Source
  {
    get => _record.Source;
    set
    {
      if (value == _record.Source)
      {
        return;
      }

      _record.Source = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(SourceDescription));
    }
  }

  /// <summary>
  /// Derived from Source, so the Source setter notifies it.
  /// </summary>
  public string SourceDescription => B3I_SourceDescriptor.Instance.GetDescription(_record.Source);

  /// <summary>
  /// PairNumber and AllowsPlayersPerRound live only in this view model, not in the record.
  /// </summary>
  public int? PairNumber
  {
    get => _pairNumber;
    set
    {
      if (value == _pairNumber)
      {
        return;
      }

      _pairNumber = value;
      OnPropertyChanged();
    }
  }

  public bool AllowsPlayersPerRound
  {
    get => _allowsPlayersPerRound;
    set
    {
      if (value == _allowsPlayersPerRound)
      {
        return;
      }

      _allowsPlayersPerRound = value;
      OnPropertyChanged();
      OnPropertyChanged(nameof(IsEditable));
      OnPropertyChanged(nameof(IsReadOnly));
      OnPropertyChanged(nameof(CanBeRemoved));
    }
  }

  /// <summary>
  /// E.g. round 0 or 1 is always editable; round 3 is editable only when AllowsPlayersPerRound is
  /// true. RoundNumber and AllowsPlayersPerRound setters therefore notify this and the two
  /// properties built on it.
  /// </summary>
  public bool IsEditable => RoundNumber <= 1 || AllowsPlayersPerRound;

  public bool IsReadOnly => !IsEditable;

  /// <summary>
  /// Assigned from outside; this class never sets or runs it.
  /// </summary>
  public AsyncCommand<ObservableSeat> RemoveCommand { get; set; }

  /// <summary>
  /// Concatenation turns null parts into empty text, so a seat with only a last name qualifies,
  /// while one whose three fields are all null or blank does not.
  /// </summary>
  public bool CanBeRemoved => IsEditable && (PlayerNumber + FirstName + LastName).IsNullOrWhiteSpace() == false;
}
