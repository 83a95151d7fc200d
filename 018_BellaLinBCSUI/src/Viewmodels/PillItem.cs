/*
 * Selectable filter pill with a fixed label, an optional tag and an all-items flag; IsSelected
 * notifies only when its value actually changes.
 */
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class PillItem : NotifyingObject, IFilterPill
{
    private bool _isSelected;

    public PillItem(string label, object? tag = null, bool isAll = false)
    {
        Label = label;
        Tag = tag;
        IsAll = isAll;
    }

    public string Label { get; }
    public bool IsAll { get; }
    public object? Tag { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected == value) return;
            _isSelected = value;
            OnPropertyChanged();
        }
    }
}
