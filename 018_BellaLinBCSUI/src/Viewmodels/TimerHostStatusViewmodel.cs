/*
 * Holds the status shown for a timer host as host, web and firewall rows, each with an up flag and
 * text, plus advice, an overall flag and whether any status exists. Strings start empty rather
 * than null.
 */
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class TimerHostStatusViewmodel : NotifyingObject {
    private bool _hasStatus;
    private bool _hostUp;
    private string _hostText = "";
    private bool _showWebRow;
    private bool _webUp;
    private string _webText = "";
    private bool _firewallUp;
    private string _firewallText = "";
    private string _advice = "";
    private bool   _allGood;

    /// <summary>
    /// Unlike the setters of the other viewmodels, these raise PropertyChanged on every assignment,
    /// even when the value is unchanged.
    /// </summary>
    public bool HasStatus {
        get => _hasStatus;
        set { _hasStatus = value; OnPropertyChanged (nameof (HasStatus)); }
    }

    public bool HostUp {
        get => _hostUp;
        set { _hostUp = value; OnPropertyChanged (nameof (HostUp)); }
    }

    public string HostText {
        get => _hostText;
        set { _hostText = value; OnPropertyChanged (nameof (HostText)); }
    }

    public bool ShowWebRow {
        get => _showWebRow;
        set { _showWebRow = value; OnPropertyChanged (nameof (ShowWebRow)); }
    }

    public bool WebUp {
        get => _webUp;
        set { _webUp = value; OnPropertyChanged (nameof (WebUp)); }
    }

    public string WebText {
        get => _webText;
        set { _webText = value; OnPropertyChanged (nameof (WebText)); }
    }

    public bool FirewallUp {
        get => _firewallUp;
        set { _firewallUp = value; OnPropertyChanged (nameof (FirewallUp)); }
    }

    public string FirewallText {
        get => _firewallText;
        set { _firewallText = value; OnPropertyChanged (nameof (FirewallText)); }
    }

    public string Advice {
        get => _advice;
        set { _advice = value; OnPropertyChanged (nameof (Advice)); }
    }

    public bool AllGood {
        get => _allGood;
        set { _allGood = value; OnPropertyChanged (nameof (AllGood)); }
    }
}
