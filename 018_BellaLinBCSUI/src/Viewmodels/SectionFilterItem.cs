/*
 * One selectable pill of a section filter: label, letter and IsAll are fixed at creation, and
 * IsSelected notifies only on an actual change.
 */
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class SectionFilterItem : NotifyingObject, IFilterPill {
    private bool _isSelected;

    public string    Label      { get; init; } = string.Empty;
    public string    Letter     { get; init; }
    public bool      IsAll      { get; init; }

    public bool IsSelected {
        get => _isSelected;
        set {
            if (_isSelected == value) {
                return;
            }

            _isSelected = value;
            OnPropertyChanged (nameof (IsSelected));
        }
    }
}
