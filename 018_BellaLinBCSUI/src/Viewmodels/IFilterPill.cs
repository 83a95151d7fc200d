namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>A pill in a filter list, as FilterPillSelection sees it.</summary>
public interface IFilterPill
{
    bool IsAll { get; }
    bool IsSelected { get; set; }
}
