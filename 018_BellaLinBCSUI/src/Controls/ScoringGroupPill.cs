/*
 * Wraps a scoring group as a selectable pill; a null group stands for all groups, showing a
 * localized label, and changing the selection raises a property notification.
 */
using BellaLin.BCS.UI.Viewmodels;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Controls;

public class ScoringGroupPill : NotifyingObject
{
    private bool _isSelected;

    public ScoringGroupPill(ObservableScoringGroup group)
    {
        Group = group;
    }

    public ObservableScoringGroup? Group { get; }

    public bool IsAll => Group is null;

    public string Name => Group?.Name ?? SafeResourceLoader.Instance.GetString("Common_All");

    public bool IsSelected
    {
        get => _isSelected;

        set
        {
            // Returning on an equal value keeps a repeated assignment from raising a change
            // notification.
            if (_isSelected == value) return;
            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected), false);
        }
    }
}
