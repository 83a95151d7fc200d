/*
 * Credentials and session id passed to each request's SetIdentity. The constructor defaults
 * InternalId to an empty string, while default(IdentificationData) leaves all three fields null.
 */
namespace BellaLin.BCS.App.Results
{
    public struct IdentificationData
    {
        public string ClubNumber;
        public string VerificationCode;
        public string InternalId;

        public IdentificationData(string clubNumber, string verificationCode, string internalId = "")
        {
            ClubNumber = clubNumber;
            VerificationCode = verificationCode;
            InternalId = internalId;
        }

    }
}
