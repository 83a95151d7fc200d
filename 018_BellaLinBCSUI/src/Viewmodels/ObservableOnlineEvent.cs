namespace BellaLin.BCS.UI.Viewmodels
{
    using System;
    using Framework.WinUI.Viewmodels;

    /// <summary>
    /// An observable wrapper that represents an online event and its section assignment.
    /// </summary>
    public class ObservableOnlineEvent : NotifyingObject
    {
        /// <summary>
        /// The online event wrapped by this observable.
        /// </summary>
        private readonly OnlineEvent _onlineEvent;

        /// <summary>
        /// Backing field for the selected state of the event.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Backing field for the assigned section.
        /// </summary>
        private ObservableSection _assignedSection;

        /// <summary>
        /// Creates a new observable wrapper for an online event.
        /// </summary>
        /// <param name="onlineEvent">The online event to wrap.</param>
        public ObservableOnlineEvent(OnlineEvent onlineEvent)
        {
            // Null is rejected here, so every pass-through property below can read the wrapped
            // event without checks.
            _onlineEvent = onlineEvent ?? throw new ArgumentNullException(nameof(onlineEvent));
        }

        /// <summary>
        /// Gets or sets whether this event is selected for assignment.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Gets the name of the wrapped event.
        /// </summary>
        public string Name => _onlineEvent.Name;
        
        /// <summary>
        /// Gets the credit balance of the wrapped event.
        /// </summary>
        public long CreditBalance => _onlineEvent.CreditBalance;
        
        /// <summary>
        /// Gets the processing fee of the wrapped event.
        /// </summary>
        public int ProcessingFee => _onlineEvent.ProcessingFee;

        /// <summary>
        /// Gets the online id of the wrapped event.
        /// </summary>
        public string OnlineId => _onlineEvent.Guid;

        /// <summary>
        /// Gets the start time text of the wrapped event.
        /// </summary>
        public string StartTime => _onlineEvent.StartTime;

        /// <summary>
        /// Gets the online event type.
        /// </summary>
        public OnlineEventType Type => (OnlineEventType)_onlineEvent.EventType;

        /// <summary>
        /// Gets the online event status.
        /// </summary>
        public OnliveEventStatus Status => (OnliveEventStatus)_onlineEvent.Status;

        /// <summary>
        /// Gets or sets the section assigned to this event.
        /// </summary>
        public ObservableSection AssignedSection
        {
            get => _assignedSection;
            set
            {
                // No equality check, so assigning the same section still raises a change notice.
                _assignedSection = value;
                OnPropertyChanged(nameof(AssignedSection));
                OnPropertyChanged(nameof(OfflineSectionLetters));
                OnPropertyChanged(nameof(RoundDuration));
            }
        }

        /// <summary>
        /// Gets the offline section letter assigned to this online event.
        /// </summary>
        public string OfflineSectionLetters => AssignedSection?.Letter;

        /// <summary>
        /// Gets or sets the round duration of the assigned section.
        /// </summary>
        public int? RoundDuration
        {
            get => AssignedSection?.OnlineRoundDuration;
            set
            {
                // With no section assigned the value is dropped and RoundDuration keeps reading
                // null.
                if (AssignedSection == null || AssignedSection.OnlineRoundDuration == value) return;

                // A null value stores 25; the getter then reads 25, not null.
                AssignedSection.OnlineRoundDuration = value ?? 25;
                OnPropertyChanged(nameof(RoundDuration));
            }
        }
        
        /// <summary>
        /// The type of online event.
        /// </summary>
        public enum OnlineEventType
        {
            /// <summary>
            /// A pairs tournament.
            /// </summary>
            Pairs = 1,
            
            /// <summary>
            /// A team tournament.
            /// </summary>
            Teams = 2,
            
            /// <summary>
            /// An imp tournament.
            /// </summary>
            IMP = 3,
            
            /// <summary>
            /// A cross-imp tournament.
            /// </summary>
            CrossIMP = 5,
            
        }

        /// <summary>
        /// The registration status of an online event.
        /// </summary>
        public enum OnliveEventStatus
        {
            /// <summary>
            /// The initial status of all events that are not yet in some other stage.
            /// </summary>
            Scheduled = 0,
            
            /// <summary>
            /// This tournament is open for participants to register.
            /// </summary>
            Registration = 10,
            
            /// <summary>
            /// The lobby of this event is open.
            /// </summary>
            LobbyOpen = 20,
            
            /// <summary>
            /// The event has started.
            /// </summary>
            Started = 30,

        }
    }
}
