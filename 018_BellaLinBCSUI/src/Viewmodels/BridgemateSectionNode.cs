/*
 * Groups the Bridgemate table viewmodels of one section beneath a session node in the tree. Header
 * and count texts are resource strings filled with the letter and table count. Each node holds its
 * own expansion state, starting expanded.
 */
using System.Collections.ObjectModel;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class BridgemateSectionNode : NotifyingObject
{
    private readonly Func<bool> _canUseOfflineMode;
    private bool _isExpanded = true;

    public BridgemateSectionNode(string letter, IEnumerable<BridgemateViewmodel> tables, Func<bool> canUseOfflineMode)
    {
        Letter = letter;
        Tables = new ObservableCollection<BridgemateViewmodel>(tables);
        _canUseOfflineMode = canUseOfflineMode;
    }

    public string Letter { get; }
    public ObservableCollection<BridgemateViewmodel> Tables { get; }
    public string SectionTitle => string.Format(SafeResourceLoader.Instance.GetString("Bridgemates_Text_Section"), Letter);

    /// <summary>
    /// Exactly one table uses the singular string; zero, or two or more, use the plural format with
    /// the count.
    /// </summary>
    public string TableCountText => Tables.Count == 1
        ? SafeResourceLoader.Instance.GetString("Bridgemates_Text_OneTable")
        : string.Format(SafeResourceLoader.Instance.GetString("Bridgemates_Text_Tables"), Tables.Count);

    /// <summary>
    /// Asks the owner's delegate on every read, so it follows the current setting, but no change
    /// notification is raised when that setting changes.
    /// </summary>
    public bool CanToggleOffline => _canUseOfflineMode();

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            if (_isExpanded == value) return;
            _isExpanded = value;
            OnPropertyChanged(nameof(IsExpanded));
        }
    }
}
