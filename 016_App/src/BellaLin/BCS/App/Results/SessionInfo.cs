/*
 * A plain pair of a session's internal id and name, both null until set.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionInfo
    {
        #region Fields
        private string _internalId;
        private string _name;
        #endregion Fields
        #region Properties 
        public string InternalId
        {
            get => _internalId;
            set => _internalId = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        #endregion Properties
    }
}
