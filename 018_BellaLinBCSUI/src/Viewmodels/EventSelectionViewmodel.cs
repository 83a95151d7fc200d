/*
 * Holds the events offered for selection and the current choice. When one of them reports
 * deletion, it is removed from the list, and EventsChanged and then EventDeleted with its guid are
 * raised. Confirming is possible only while an event is selected.
 */
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class EventSelectionViewmodel : NotifyingObjectWithLogging
{
   private SelectableEventViewmodel? _selectedEvent;

   public event EventHandler<EventArgs>? EventsChanged;
   public event EventHandler<string>? EventDeleted;

   public EventSelectionViewmodel(IEnumerable<SelectableEventViewmodel> events,
      ILoggingService debugLogger,
      ILoggingService errorLogger,
      ILoggingService performanceLogger) : base(debugLogger, errorLogger, performanceLogger)
   {
      SelectableEvents = new(events);
      foreach (var selectableEvent in SelectableEvents)
      {
         // Handlers are attached only to the events passed in here, so items added to
         // SelectableEvents later are not removed on deletion.
         selectableEvent.Deleted += (sender, e) =>
         {
            // The sender is cast directly, so it must be the deleted event viewmodel itself.
            var deletedEvent = (SelectableEventViewmodel)sender!;
            SelectableEvents.Remove(deletedEvent);
            EventsChanged?.Invoke(this, EventArgs.Empty);
            EventDeleted?.Invoke(this, deletedEvent.EventGuid);
         };
      }
   }

   public RangeObservableCollection<SelectableEventViewmodel> SelectableEvents { get; set; }
   public SelectableEventViewmodel? SelectedEvent
   {
      get => _selectedEvent;
      set
      {
         if (value == _selectedEvent)
            return;
         _selectedEvent = value;
         OnPropertyChanged(nameof(SelectedEvent));
         // Re-evaluating the commands lets confirm follow CanConfirm as the selection changes.
         CommandManager.RaiseCanExecuteChanged();
      }
   }

   protected override bool CanConfirm() => SelectedEvent is not null;
}
