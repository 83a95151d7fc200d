/*
 * Top level of the Bridgemate tree: one session with its name, finished flag and section nodes.
 * The only mutable state is IsExpanded, which starts true and notifies only when it actually
 * changes.
 */
using System.Collections.ObjectModel;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class BridgemateSessionNode : NotifyingObject
{
    private bool _isExpanded = true;

    public BridgemateSessionNode(string name, bool isFinished, IEnumerable<BridgemateSectionNode> sections)
    {
        Name = name;
        IsFinished = isFinished;
        Sections = new ObservableCollection<BridgemateSectionNode>(sections);
    }

    public string Name { get; }
    public bool IsFinished { get; }
    public ObservableCollection<BridgemateSectionNode> Sections { get; }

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
