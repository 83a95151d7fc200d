namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>A view whose busy indicator is shown while IsRefreshing is set.</summary>
public interface IBusyContext
{
    bool IsRefreshing { get; set; }
}
