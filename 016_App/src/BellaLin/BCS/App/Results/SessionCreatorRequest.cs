/*
 * Request that creates a session. It carries the name, the start date and time as text and the
 * software version, next to the club credentials. SetIdentity fills clubNumber and
 * verificationCode from the identity and copies InternalId into the inherited internalid;
 * CreateSession calls it before setting the other values.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionCreatorRequest : SessionCommunicationRequest
    {
        #region Fields

        private string _verificationCode;
        private string _clubNumber;

        private string _name;
        private string _startDate;
        private string _startTime;
        private string _bcsVersion;

        #endregion Fields

        #region Properties 

        public string verificationCode
        {
            get => _verificationCode;
            set => _verificationCode = value;
        }

        public string clubNumber
        {
            get => _clubNumber;
            set => _clubNumber = value;
        }

        public string name
        {
            get => _name;
            set => _name = value;
        }

        public string startDate
        {
            get => _startDate;
            set => _startDate = value;
        }

        public string startTime
        {
            get => _startTime;
            set => _startTime = value;
        }

        /// <summary>
        /// Version of the BCS software.
        /// </summary>
        public string bcsversion
        {
            get => _bcsVersion;
            set => _bcsVersion = value;
        }
#endregion Properties 
#region Functions 

        /// <summary>
        /// Overrides the base identity copy so that the credentials land in this class's own
        /// clubNumber and verificationCode properties.
        /// </summary>
        public override void SetIdentity(IdentificationData id)
        {
            _clubNumber = id.ClubNumber;
            _verificationCode = id.VerificationCode;
            internalid = id.InternalId;
        }

        #endregion Functions 
    }
}
