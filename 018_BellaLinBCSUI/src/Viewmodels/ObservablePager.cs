using System.Threading.Tasks;
using BellaLin.Framework.WinUI.Helpers;

namespace BellaLin.BCS.UI.Viewmodels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Framework.Net5.Interfaces;
    using Framework.WinUI.Helpers;
    using Framework.WinUI.Interfaces;
    using Framework.WinUI.Viewmodels;
    using Framework.Net5.Extensions;
    using Framework.WinUI.Commands;
    using static BellaLin.BCS.UI.Controls.LED;
    using BellaLin.BCS.Net.Application.Net.Pagers;
    
    /// <summary>
    /// Wraps a pager for the pager setup view: id entry with validation, section assignment, and
    /// launch state from the pager's launch event.
    /// </summary>
    public class ObservablePager : NotifyingObjectWithLogging
    {
        /// <summary>
        /// The pager that is being observed.
        /// </summary>
        private readonly Pager _pager;

        /// <summary>
        /// The message that tells the user that they have entered an invalid id.
        /// </summary>
        public readonly string InvalidIdMessage = SafeResourceLoader.Instance.GetString("Pagers_Text_InvalidId");

        /// <summary>
        /// Backing field for the proposed new id.
        /// </summary>
        private string _proposedNewId;

        /// <summary>
        /// The original pager id.
        /// </summary>
        private readonly string _originalId;

        /// <summary>
        /// Backing field for the has valid id.
        /// </summary>
        private bool _hasValidId;

        /// <summary>
        /// Backing field for the editing boolean.
        /// </summary>
        private bool _isEditing;

        /// <summary>
        /// Backing field for the status message.
        /// </summary>
        private string _statusMessage ;

        /// <summary>
        /// A list of pager ids that have already been used by the BCS instance.
        /// </summary>
        private List<string> _usedPagerIds;

        /// <summary>
        /// Raised when an edit session of the pager is requested.
        /// </summary>
        public event EventHandler EditRequested;

        /// <summary>
        /// Raised when a save of the pager is requested.
        /// </summary>
        public event EventHandler SaveRequested;

        /// <summary>
        /// Raised when the removal of the pager is requested.
        /// </summary>
        public event EventHandler DeleteRequested;
        
        /// <summary>
        /// Constructor of the observable pager instance.
        /// </summary>
        /// <param name="pager">The pager that is being observed.</param>
        /// <param name="availableSections">The sections available in this round.</param>
        /// <param name="usedPagerIds">The pager ids that have been used in this BCS instance.</param>
        public ObservablePager(Pager pager, IEnumerable<string> availableSections, IEnumerable<string> usedPagerIds,
            ILoggingService debugLogger, ILoggingService errorLogger, ILoggingService performanceLogger): 
            base(debugLogger, errorLogger, performanceLogger)
        {
            // Reads pager.Id before the null check below, so a null pager fails here with a
            // NullReferenceException rather than ArgumentNullException.
            _originalId = pager.Id;
            // Copied once; ids taken after construction are not seen by ValidateId.
            _usedPagerIds = usedPagerIds.ToList();

            _pager = pager ?? throw new ArgumentNullException(nameof(pager));
            
            // Subscribe to the pager launched event, so the launch state is refreshed.
            _pager.PagerLaunched += OnPagerLaunched;
            
            // Each section starts unchecked, then is checked below when the pager already has it
            // assigned.
            AvailableSections = new RangeObservableCollection<NotifyingStringItemData>(
                availableSections.Select(s => new NotifyingStringItemData(new(false, s))));
            SelectedSections = pager.AssignedSections.ToList();
            foreach (var section in AvailableSections)
            {
                section.Class = SelectedSections.Contains(section.ItemData);
            }
            

            AddSectionsCommand = CommandManager.CreateUndoableCommand(AddSections, null, p => true);
            RequestEditCommand = CommandManager.CreateUndoableCommand(RequestEdit, null, CanRequestEdit);
            RequestSaveCommand = CommandManager.CreateAsyncCommand(RequestSave, CanRequestSave, AsyncCommandErrorHandler);
            RequestDeleteCommand = CommandManager.CreateAsyncCommand(RequestDelete, CanRequestDelete, AsyncCommandErrorHandler, true, "", SafeResourceLoader.Instance.GetString("Pagers_ToolTip_Remove"), SafeResourceLoader.Instance.GetString("Pagers_Confirm_Remove"));
            
            // IsEditing is false at this point, so the message asks for a unique id.
            SetStatusMessage();
        }

        private void OnPagerLaunched(object sender, Pager.PagerLaunchEventArgs e)
        {
            var launchData = e.LaunchData;
            // The launch data is not used; the view reads it again through LaunchedData, which
            // builds a new collection each time.
            OnPropertyChanged(nameof(IsLaunched));
            OnPropertyChanged(nameof(LaunchStatus));
            OnPropertyChanged(nameof(LaunchedData));
        }

        // Properties

        /// <summary>
        /// The pager's sequential id.
        /// </summary>
        public string Id
        {
            // Direct call to the pager for updated data
            get => _pager.Id;
            // Direct call to the pager for updating the underlying data
            set
            {
                // Just toss zeros at it, just in case.
                value = value.AddLeadingZeros(7);
                // The padded proposal is stored before validation, so a later save checks what the
                // user typed even when it was rejected.
                _proposedNewId = value;
                RequestSaveCommand.RaiseCanExecuteChanged();
                // An unchanged id needs no validation or update, but the save command state was
                // already refreshed above.
                if (_pager.Id == value)
                {
                    return;
                }

                // Validate id.
                if (!ValidateId(value))
                {
                    // An invalid id leaves the pager unchanged; HasValidId and StatusMessage
                    // report the reason.
                    return;
                }
                
                // Update id.
                _pager.SetId(value);
                
                // Directly changed
                OnPropertyChanged(nameof(Id));
                // Raised again after the update because the save check reads the id that is now
                // set.
                RequestSaveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The original pager id.
        /// </summary>
        public string OriginalId => _originalId;

        /// <summary>
        /// Does this pager seem have a valid id?
        /// </summary>
        public bool HasValidId
        {
            get => _hasValidId;
            set
            {
                if (_hasValidId == value)
                {
                    return;
                }

                _hasValidId = value;
                OnPropertyChanged(nameof(HasValidId));
            }
        }

        /// <summary>
        /// The pager that is being observed.
        /// </summary>
        public Pager Pager => _pager;

        /// <summary>
        /// Is this pager connected?
        /// </summary>
        public bool IsConnected
        {
            get => _pager.IsConnected;
            set
            {
                if (value == _pager.IsConnected)
                {
                    return;
                }

                // Written to the pager itself so the state is shared with every other view of the
                // same pager.
                _pager.IsConnected = value;
                OnPropertyChanged(nameof(IsConnected));
                OnPropertyChanged(nameof(ConnectionStatus));
            }
        }

        /// <summary>
        /// Is the pager being edited?
        /// </summary>
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                if (_isEditing == value)
                {
                    return;
                }

                _isEditing = value;
                OnPropertyChanged(nameof(IsEditing));
            }
        }

        /// <summary>
        /// Returns a value indicating the connection status. Returns <see cref="LEDStatus.Error"/> if not connected,
        /// otherwise, <see cref="LEDStatus.Ready"/>.
        /// </summary>
        public LEDStatus ConnectionStatus => IsConnected ? LEDStatus.Ready : LEDStatus.Error;

        /// <summary>
        /// Is this pager active? This entails whether sections in this round can be assigned to this pager.
        /// </summary>
        public bool IsActive
        {
            get => _pager.IsActive;
            set
            {
                if (value == _pager.IsActive)
                {
                    return;
                }

                // CanAssignToSections depends on this value, so it is notified as well.
                _pager.IsActive = value;
                OnPropertyChanged(nameof(IsActive));
                OnPropertyChanged(nameof(ActiveStatus));
                OnPropertyChanged(nameof(CanAssignToSections));
            }
        }

        /// <summary>
        /// Gets and sets the status message to be shown in the status bar.
        /// </summary>
        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                if (value == _statusMessage)
                {
                    return;
                }

                _statusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        /// <summary>
        /// Returns one of two values:
        /// <list type="bullet">
        /// <item><see cref="LEDStatus.Off"/> if not <see cref="IsActive"/></item>
        /// <item><see cref="LEDStatus.Ready"/> if <see cref="IsActive"/></item>
        /// </list>
        /// </summary>
        public LEDStatus ActiveStatus
        {
            get
            {
                if (!IsActive)
                {
                    return LEDStatus.Off;
                }
                else
                {
                    return LEDStatus.Ready;
                }
            }
        }

        /// <summary>
        /// Has this pager launched?
        /// </summary>
        public bool IsLaunched
        {
            get => _pager.HasLaunched;
        }
        
        /// <summary>
        /// Returns one of two values:
        /// <list type="bullet">
        /// <item><see cref="LEDStatus.Off"/> if not <see cref="IsLaunched"/></item>
        /// <item><see cref="LEDStatus.Error"/> if <see cref="IsLaunched"/></item>
        /// </list>
        /// </summary>
        public LEDStatus LaunchStatus
        {
            get
            {
                if (!IsLaunched)
                {
                    return LEDStatus.Off;
                }

                // A launched pager shows the error LED, not the ready one.
                return LEDStatus.Error;
            }
        }

        /// <summary>
        /// The sections that are available for this pager to be assigned to.
        /// </summary>
        public RangeObservableCollection<NotifyingStringItemData> AvailableSections { get; set; }
        
        /// <summary>
        /// The list of selected sections.
        /// </summary>
        public List<string> SelectedSections { get; set; }
        
        /// <summary>
        /// The collection of launch data of this pager.
        /// </summary>
        public RangeObservableCollection<LaunchData> LaunchedData
        {
            // A new collection is built on every read; items added to it are not kept by the
            // pager.
            get => new(_pager.LaunchedSections.AsEnumerable());
        }
        
        public UndoableCommand AddSectionsCommand { get; set; }
        /// <summary>
        /// Assigns the selected sections to this pager.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameter">The command parameter.</param>
        private void AddSections(IUndoableCommand command, object parameter = null)
        {
            // Refreshes the list from the check boxes, then sends it.
            SelectedSections = AvailableSections.Where(s => s.Class).Select(s => s.ItemData).ToList();
            _pager.AddSections(SelectedSections);
        }
        
        /// <summary>
        /// Is the pager assigned to all sections in this round?
        /// </summary>
        public bool IsAssignedToAllSections
        {
            get => _pager.IsAssignedToAllSections;
            set
            {
                if (value == _pager.IsAssignedToAllSections)
                {
                    return;
                }
                
                // Switching to all sections disables the per-section choice through
                // CanAssignToSections.
                _pager.IsAssignedToAllSections = value;
                OnPropertyChanged(nameof(IsAssignedToAllSections));
                OnPropertyChanged(nameof(CanAssignToSections));
            }
        }

        /// <summary>
        /// Returns true if the sections that are assigned to the pager can be managed.
        /// </summary>
        public bool CanAssignToSections => IsActive && !IsAssignedToAllSections;

        /// <summary>
        /// Gets the sections in this round that are assigned to this pager.
        /// </summary>
        public string Sections
        {
            get
            {
                // When all sections are assigned the localized "all" text is shown instead of the
                // list.
                return _pager.IsAssignedToAllSections ? 
                    SafeResourceLoader.Instance.GetString("Common_All") : string.Join(", ", _pager.AssignedSections);
            }
        }

        /// <summary>
        /// Set the status message
        /// </summary>
        private void SetStatusMessage()
        {
            // Fixed English text, unlike the localized messages set elsewhere.
            StatusMessage = IsEditing ?
                    "Edit the pager properties and click op 'Save'." : 
                    "Select a unique ID for the pager and configure it.";
        }

        /// <summary>
        /// Validate a proposed new pager id. 
        /// </summary>
        /// <param name="id">The proposed new pager id.</param>
        /// <returns>Returns true if the id is valid.</returns>
        private bool ValidateId(string id)
        {
            var newIdIsValid = true;

            // if this id is in use, but is not this pager's id
            if (_usedPagerIds.Contains(id) && id != OriginalId)
            {
                StatusMessage = string.Format(SafeResourceLoader.Instance.GetString("Pagers_Text_IdInUse"), id);
                HasValidId = false;
                return false;
            }

            // Length must be 7, so only padded ids pass; a failed parse leaves idValue 0, which
            // the range check rejects too.
            if (!int.TryParse(id, out var idValue) || id.Length != 7)
            {
                newIdIsValid = false;
            }

            // first pager will be 8, last pager will be 2097151
            if (idValue is < 8 or > 2097151)
            {
                newIdIsValid = false;
            }

            if (!newIdIsValid)
            {
                StatusMessage = InvalidIdMessage;
            }
            else
            {
                // A valid id restores the normal edit or setup message, replacing an earlier
                // error.
                SetStatusMessage();
            }

            HasValidId = newIdIsValid;
            
            return newIdIsValid;
        }

        public UndoableCommand RequestEditCommand { get; set; }
        
        /// <summary>
        /// The command to request an edit session of the pager setup.
        /// </summary>
        /// <param name="command">The command that requests the edit session.</param>
        /// <param name="parameter">The command parameter.</param>
        private void RequestEdit(IUndoableCommand command, object parameter = null)
        {
            IsEditing = true;
            // Resets the proposal to the current id, so a save with no typing validates the
            // current id.
            _proposedNewId = Id;
            CollectSelectedSections();
            EditRequested?.Invoke(this, EventArgs.Empty);
        }

        private void CollectSelectedSections()
        {
            // Builds the list from the checked items and gives the same list to the pager, so both
            // share it.
            SelectedSections = new(AvailableSections.Where(s => s.Class).Select(s => s.ItemData).ToList());
            _pager.AssignedSections = SelectedSections;
        }
        
        /// <summary>
        /// Can the command to edit the pager be given?
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>Returns the boolean flag that tells the UI if this command can be given now.</returns>
        private bool CanRequestEdit(object parameter = null)
        {
            return true;
        }
        
        /// <summary>
        /// The command to request a save of the pager setup.
        /// </summary>
        public AsyncCommand RequestSaveCommand { get; set; }
        private async Task RequestSave()
        {
            // Checked again because the command can run after the state it was enabled for has
            // changed.
            if (!CanRequestSave())
            {
                return;
            }
            // Sections are collected before the save event so listeners store the current choice.
            CollectSelectedSections();
            SaveRequested?.Invoke(this, EventArgs.Empty);
            // Ending the edit comes after the event, so listeners still see IsEditing true.
            IsEditing = false;
            CollectSelectedSections();
            OnPropertyChanged(nameof(Sections));
        }
        
        /// <summary>
        /// Can the command to save the pager be given?
        /// </summary>
        /// <returns>Returns the boolean flag that tells the UI if this command can be given now.</returns>
        private bool CanRequestSave()
        {
            // Validating here also updates StatusMessage and HasValidId each time the command
            // state is queried.
            return ValidateId(_proposedNewId ?? Id);
        }
        
        /// <summary>
        /// The command to request the removal of a pager. 
        /// </summary>
        public AsyncCommand RequestDeleteCommand { get; set; }
        private async Task RequestDelete()
        {
            DeleteRequested?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Can the command to remove the pager be given?
        /// </summary>
        /// <returns>Returns the boolean flag that tells the UI if this command can be given now.</returns>
        private bool CanRequestDelete()
        {
            return true;
        }
    }
}
