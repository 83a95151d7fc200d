/*
 * Creation result whose SessionExists is true only when the sole error text ends with "(103)";
 * InternalId defaults to empty.
 */
namespace BellaLin.BCS.App.Results
{
    public class SessionCreatorResult : CommunicationResult
    {
        public const int SessionExistsErrorCode = 103;

        public bool SessionExists => Errors.Count == 1 && Errors.Single().EndsWith($"({SessionExistsErrorCode})");

        public string InternalId { get; set; } = "";
    }
}
