using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Interfaces;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BellaLin.Framework.WinUI.Viewmodels
{
    public class NotifyingObject : INotifyPropertyChanged, INotifyPropertyChanging, IHasChanges, IHelpInvocation
    {
        public event EventHandler<CloseRequestedEventArgs> CloseRequested;

        private IHelpProvision _helpProvider;
        private readonly string _programName;
        private bool _isInitialized, _isBusy;
        private INotify _notifier;
        private bool _hasChanges, _haveChangesBeenReset;

        public event EventHandler<PropertyChangedEventArgs> NotifyWatchedPropertyChanged;

        /// <summary>
        /// This constructor leaves Parent null, WatchedPropertyName null and _programName null, and
        /// it assigns a new GlobalId.
        /// </summary>
        public NotifyingObject()
        {
            _helpProvider = new EmptyHelpProvider();
            HelpTopicId = string.Empty;
            GlobalId = Guid.NewGuid();
            CommandManager = new UICommandManager();
        }

        /// <summary>
        ///     This class is a simple ViewModel that implements the INotifyPropertyChanged, INotifyPropertyChanging, IHasChanges and IHelpInvocation interfaces.
        ///     It provides basic functionality for property change notification, change tracking, and help invocation.
        /// </summary>
        /// <param name="helpProvider">An instance of IHelpProvision for providing help.</param>
        /// <param name="helpTopicId">The topic ID for context-sensitive help.</param>
        ///     <param name="programName"> The help manual file name with the '.chm' extension </param>
        /// <param name="parent">The parent NotifyingObject, if any.</param>
        public NotifyingObject(IHelpProvision helpProvider, string helpTopicId, string programName = "", NotifyingObject parent = null)
        {
            // A null provider falls back to EmptyHelpProvider, so ShowHelp never has to check for
            // null.
            _helpProvider = helpProvider ?? new EmptyHelpProvider();
            HelpTopicId = helpTopicId;
            _programName = programName;
            Parent = parent;
            GlobalId = Guid.NewGuid();
            CommandManager = new UICommandManager();
            WatchedPropertyName = string.Empty;
        }

        protected UICommandManager CommandManager { get; }

        public virtual void RaisePropertyChanged(string propertyName, bool skipHasChanges = false)
        {
            OnPropertyChanged(propertyName, skipHasChanges);
        }

        public virtual void RaiseAllPropertiesChanged(bool skipHasChanges = false)
        {
            OnAllPropertiesChanged(!skipHasChanges);
        }

        public virtual void RaiseCloseRequested()
        {
            CloseRequested?.Invoke(this, CloseRequestedEventArgs.Empty);
        }

        public virtual void ResetPendingCommandConfirmations()
        {
            CommandManager.ResetPendingConfirmations();
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                if (value == _isInitialized)
                {
                    return;
                }

                _isInitialized = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public string WatchedPropertyName { get; set; }

        /// <summary>
        ///     Gets or sets the help provider for the view model.
        /// </summary>
        public IHelpProvision HelpProvider
        {
            get { return _helpProvider; }
            set
            {
                if (value == null)
                {
                    _helpProvider = new EmptyHelpProvider();
                }
                else
                {
                    _helpProvider = value;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the context-sensitive help topic identifier for the view model.
        /// </summary>
        public virtual string HelpTopicId { get; set; }

        /// <summary>
        ///     Method to invoke help for the current context.
        /// </summary>
        public virtual void ShowHelp(string alternativeHelpTopicId = null)
        {
            // A non-null alternative topic overrides HelpTopicId for this one call only.
            _helpProvider.ShowHelp(_programName, alternativeHelpTopicId ?? HelpTopicId, null);
        }

        /// <summary>
        ///     When a command with an InvokeHelp set as true type is executed, it will call this help method. By default it calls ShowHelp without
        ///     any parameters, so passing a .chm file section reference to this method will be sufficient to trigger context sensitive
        ///     help. If you should want to perform more complex calls, then consider overriding this method to do something different.
        /// </summary>
        /// <param name="parameter">The string that should be passed as a reference for which section in the chm file to point to.</param>
        public virtual void Help(UndoableCommand command, object parameter = null)
        {
            if (parameter is string helpTopicId)
            {
                ShowHelp(helpTopicId);
                return;
            }

            ShowHelp(null);
        }

        /// <summary>
        ///     Gets/sets the parent notifying object.
        /// </summary>
        public NotifyingObject Parent { get; set; }

        /// <summary>
        ///     Gets a globl identifier that is unique and can be used to identify the current object.
        /// </summary>
        public virtual Guid GlobalId { get; }

        /// <summary>
        ///     Gets or sets an object on which you can call methods to relay information to the user through a notification service.
        /// </summary>
        public virtual INotify Notifier
        {
            // A new NullNotifier is returned on every get while none is set, so callers can always
            // call it without a null check.
            get { return _notifier ?? new NullNotifier(); }
            set { _notifier = value; }
        }

        /// <summary>
        ///     Gets or sets whether the object has changes.
        /// </summary>
        public virtual bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                // Only real transitions notify, which keeps the upward propagation below from
                // running more than once.
                if (value == _hasChanges)
                {
                    return;
                }
                _hasChanges = value;
                // skipHasChanges is needed here because a plain OnPropertyChanged would set
                // HasChanges again and recurse.
                OnPropertyChanged(skipHasChanges: true);
                // Only true is passed up to the parent: clearing a child never clears its parent,
                // and a parent that is already flagged stops the chain.
                if (!value || Parent == null)
                {
                    return;
                }
                Parent.HasChanges = true;
            }
        }

        /// <summary>
        ///     Lets the application know that the object has no changes.
        /// </summary>
        public virtual void ResetChanges()
        {
            // Order matters: the flag is cleared first, then the reset is recorded, then commands
            // re-query CanExecute against the clean state.
            HasChanges = false;
            HaveChangesBeenReset = true;
            CommandManager.RaiseCanExecuteChanged();
        }

        /// <summary>
        ///     Gets or sets a variable that can be used to tell whether this object has been notified that its changes have been
        ///     reset.
        ///     This is a failsafe to prevent objects from being incorrectly flagged as having changes from that might be downstream
        ///     objects
        ///     that were initialised while the parent object had changes, but the parent object was reset before the child object
        ///     was given
        ///     the chance to retrieve that reset state. A use case scenario is when a parent object initialises its children in its
        ///     own constructor,
        ///     which is not possible upstream because the child objects need to be given a reference to the parents. It may still be
        ///     possible,
        ///     though, to implement a constructor in the parent that take the references to the children and assigns them to the
        ///     parent.
        /// </summary>
        public bool HaveChangesBeenReset
        {
            get { return _haveChangesBeenReset; }
            set { _haveChangesBeenReset = value; }
        }

        /// <summary>
        ///     Gets or sets a boolean that will block all HasChanges notifications. HasChanges notifications are either firing
        ///     RaiseHasChanges calls, or the PropertyChanged / PropertyChanging notifications.
        /// </summary>
        public bool BlockChangeNotifications { get; set; }

        /// <summary>
        /// Raises PropertyChanged on behalf of another sender and, unlike OnPropertyChanged, never
        /// touches HasChanges.
        /// </summary>
        protected virtual void OnSenderPropertyChanged(object sender, [CallerMemberName] string propertyName = null)
        {
            if (BlockChangeNotifications)
            {
                return;
            }
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Calls the PropertyChanged event for the object with the caller member name.
        /// </summary>
        /// <param name="propertyName">The name of the calling method.</param>
        /// <param name="skipHasChanges">If true, HasChanges is not set.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null, bool skipHasChanges = false)
        {
            // While blocked, neither HasChanges nor any PropertyChanged or watched notification is
            // raised.
            if (BlockChangeNotifications)
            {
                return;
            }

            if (!skipHasChanges)
            {
                // HasChanges is set before the event fires, so handlers already see the object as
                // changed.
                HasChanges = true;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // With the default empty WatchedPropertyName this fires only for an empty property
            // name; the parameterless constructor leaves it null, which matches a null name.
            if (propertyName == WatchedPropertyName)
            {
                NotifyWatchedPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The parameter has the opposite meaning of skipHasChanges, so RaiseAllPropertiesChanged
        /// passes its negation; the default false therefore sets HasChanges.
        /// Unlike OnPropertyChanged, BlockChangeNotifications is not checked here.
        /// </summary>
        protected virtual void OnAllPropertiesChanged(bool triggerHasChanges = true)
        {
            if (triggerHasChanges)
            {
                HasChanges = true;
            }

            // Raise PropertyChanged with an empty string to indicate that all properties have changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public class CloseRequestedEventArgs : EventArgs
        {
            /// <summary>
            /// Returns a new instance on every access rather than a shared one.
            /// </summary>
            public static CloseRequestedEventArgs Empty => new();
        }

        /// <summary>
        ///     Occurs when a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Calls the PropertyChanging event for the object with the caller member name.
        /// </summary>
        /// <param name="propertyName">The name of the calling method.</param>
        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            if (BlockChangeNotifications)
            {
                return;
            }
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        ///     Occurs when a property is being changed.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
    }
}
