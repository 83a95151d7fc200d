using BellaLin.Bridge.Net5.Domain;

namespace BellaLin.BCS.UI.Viewmodels
{
    using Framework.WinUI.Viewmodels;

    /// <summary>
    /// This object represents a handrecord in observable format. 
    /// </summary>
    public class ObservableHandrecord : NotifyingObject
    {
        private bool _isRevealed;
        
        /// <summary>
        /// Constructor for the observable handrecord instance.
        /// </summary>
        /// <param name="handrecord">The handrecord that this instance represents.</param>
        public ObservableHandrecord(BridgeHandrecord handrecord)
        {
            // Rows start hidden; IsRevealed is false until set.
            Handrecord = handrecord;
        }

        /// <summary>
        /// Gets the handrecord that this instance represents.
        /// </summary>
        public BridgeHandrecord Handrecord { get; }

        /// <summary>
        /// Gets and sets the is revealed boolean to mark if this handrecord is revealed to the tournament leaders or not.
        /// </summary>
        public bool IsRevealed
        {
            get => _isRevealed;
            set
            {
                // Equal values return early so bound views are not refreshed needlessly.
                if (_isRevealed == value)
                {
                    return;
                }
                _isRevealed = value;
                OnPropertyChanged(nameof(IsRevealed));
            }
        }
    }
}
