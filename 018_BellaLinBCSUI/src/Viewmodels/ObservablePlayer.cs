/*
 * Wraps a PlayerModel for editing. FirstName and LastName read and write straight through to the
 * model and raise no notification. UpdateStatus and IsSelected are view-only state that notify
 * only when their value changes.
 */
using System;

using BM3Infrastructure.Enums;

using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class ObservablePlayer : NotifyingObject
{
    /// <summary>
    /// This is the same instance returned by Model, so name edits here are visible to any holder of
    /// that model.
    /// </summary>
    private readonly PlayerModel _player;

    private ResultCode _resultCode;
    private bool       _isSelected;

    public ObservablePlayer(PlayerModel player)
    {
        _player = player ?? throw new ArgumentNullException(nameof(player));
    }

    public PlayerModel Model => _player;

    public string PlayerNumber => _player.PlayerNumberId;

    public string FirstName
    {
        get => _player.FirstName;
        set => _player.FirstName = value;
    }

    public string LastName
    {
        get => _player.LastName;
        set => _player.LastName = value;
    }

    /// <summary>
    /// Holds a ResultCode of its own, which is kept apart from the model.
    /// </summary>
    public ResultCode UpdateStatus
    {
        get => _resultCode;
        set
        {
            if (value == _resultCode)
            {
                return;
            }

            _resultCode = value;
            OnPropertyChanged(nameof(UpdateStatus));
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (value == _isSelected)
            {
                return;
            }

            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}
