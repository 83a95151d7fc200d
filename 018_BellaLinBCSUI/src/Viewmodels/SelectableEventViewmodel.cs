/*
 * Describes one event in an event list, built from its sessions, and deletes it on request. Name,
 * dates and description are derived from the Sessions list on each read unless explicit values are
 * set. DeleteCommand runs Delete, which removes the event through the event management the factory
 * delegate returns, clears its external registration queue, deletes the event file and raises
 * Deleted.
 */
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class SelectableEventViewmodel : NotifyingObjectWithLogging {
    /// <summary>
    /// Called at delete time, not at construction, so the event management may be absent; a null
    /// result skips the removal step.
    /// </summary>
    private readonly        Func<IEventManagement>              _getEventManagement;
    private                 string                              _name;
    private                 bool                                _showFilename = true;
    private                 bool                                _isDeleted;
    public event EventHandler<EventArgs> Deleted;

    public SelectableEventViewmodel (
            string                       eventGuid,
            IEnumerable<SessionModel>    sessions,
            Func<IEventManagement>       getEventManagement,
            ILoggingService              debugLogger,
            ILoggingService              errorLogger,
            ILoggingService              performanceLogger)
        : base (debugLogger, errorLogger, performanceLogger) {
        // Sessions is a new list; FullFilename comes from the first session and stays null when
        // there are none.
        Sessions  = sessions.ToList();
        EventGuid = eventGuid;
        FullFilename = Sessions.Select (session => session.FullFilename).FirstOrDefault();
        // Only a null delegate throws; the parameterless constructor passes one returning null,
        // which Delete tolerates.
        _getEventManagement = getEventManagement?? throw new ArgumentNullException(nameof(getEventManagement));
        DeleteCommand  = CommandManager.CreateAsyncCommand(Delete, CanDelete, AsyncCommandErrorHandler, true, "", SafeResourceLoader.Instance.GetString ("Common_Delete"), SafeResourceLoader.Instance.GetString ("Events_Confirm_Delete") + Environment.NewLine + SafeResourceLoader.Instance.GetString ("Common_ClickAgainToProceed"));
    }

    /// <summary>An event of the data connector's list, described by its name and the session names the scoring program gave.</summary>
    public SelectableEventViewmodel ()
        : this (string.Empty, [], () => null, LoggingProvider.GetLogger ("DebugLogger"), LoggingProvider.GetLogger ("ErrorLogger"), LoggingProvider.GetLogger ("PerformanceLogger")) {
    }

    /// <summary>An event of the mock sources, described by its start and name.</summary>
    public SelectableEventViewmodel (string eventGuid, DateTime startTime, string name)
        : this () {
        EventGuid = eventGuid;
        StartTime = startTime;
        Name = name;
    }

    public string EventGuid { get; set; }
    public string FullFilename { get; set; }
    public List<string> BrowserySessionNames { get; set; } = [];
    public string ClubName { get; set; } = string.Empty;
    /// <summary>True for the event whose session is open.</summary>
    public bool IsCurrentEvent { get; set; }
    public string LocationName { get; set; } = string.Empty;
    public DateTime? StartTime { get; set; }
    public List<string> SessionNames { get; set; } = [];
    /// <summary>The latest session date, for ordering the list.</summary>
    public DateTime SessionDateTime => Sessions.Select (ses => ses.EventDate).DefaultIfEmpty ().Max ();

    public string Name {
        // Falls back to session names joined by hyphens in list order, e.g. Mon and Tue give
        // Mon-Tue; no sessions give an empty string.
        get => _name is null ? string.Join ("-", Sessions.Select (ses => ses.Name)) : _name;
        set => _name = value;
    }

    /// <summary>
    /// Earliest session date as a short date; with no sessions DateTime.MinValue is formatted
    /// instead.
    /// </summary>
    public string EventDate => Sessions.Select (ses => ses.EventDate).Order().FirstOrDefault().ToShortDateString ();
    /// <summary>
    /// Latest LastOpened across sessions, or the default DateTime when there are none.
    /// </summary>
    public DateTime LastOpened => Sessions.Select (ses => ses.LastOpened).OrderDescending().DefaultIfEmpty().FirstOrDefault ();
    private string _description;
    /// <summary>The earliest session date with the event's guid, unless a description is given.</summary>
    public string Description { get => _description ?? EventDate + " (" + EventGuid + ")"; set => _description = value; }
    public List<SessionModel> Sessions { get; set; }
    public AsyncCommand DeleteCommand { get; set; }

    /// <summary>
    /// Order: event management removal, registration queue, file, command re-query, then Deleted.
    /// An exception from the first two steps stops the rest, as nothing here catches it.
    /// </summary>
    private async Task Delete() {
        var eventManagement = _getEventManagement ();
        if (eventManagement != null) {
            await eventManagement.DeleteEvent (EventGuid, FullFilename);
        }

        await ExternalRegistrationSupport.ClearEventQueue (EventGuid);

        await DeleteEventFile ();
        CommandManager.RaiseCanExecuteChanged ();

        Deleted?.Invoke (this, EventArgs.Empty);
    }

    /// <summary>
    /// Does nothing without a file name; any exception from File.Delete becomes a notification
    /// naming the path instead of being rethrown.
    /// </summary>
    public async Task DeleteEventFile () {
        if (FullFilename.IsNullOrEmpty ()) {
            return;
        }

        try {
            File.Delete (FullFilename);
        }
        catch (Exception) {
            await Notifier.Notify (string.Format (SafeResourceLoader.Instance.GetString ("Events_Text_FileNotDeleted"), FullFilename), "", InfoLevel.Notification);
        }
    }

    /// <summary>
    /// Enabled while IsDeleted is false; Delete's RaiseCanExecuteChanged makes bound commands
    /// re-read this.
    /// </summary>
    private bool CanDelete()=> !IsDeleted;

    public bool ShowFilename {
        get => _showFilename;
        set {
            if (_showFilename == value) {
                return;
            }

            _showFilename = value;
            OnPropertyChanged (nameof (ShowFilename));
        }
    }

    public bool IsDeleted {
        get => _isDeleted;
        set {
            if (_isDeleted == value) {
                return;
            }

            _isDeleted = value;
            OnPropertyChanged (nameof (IsDeleted));
        }
    }
}
