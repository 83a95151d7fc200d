/*
 * Result of initialising an online event that, after the base conversion, sorts its errors into an
 * OnlineEventInitResult. The second error entry is matched against fixed server codes. A lone
 * error or an unknown code yields Error, and no errors yields Success. The base success flag and
 * message are returned unchanged, so callers read InitResult for the detail.
 */
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.App.Results
{
    /// <summary>
    /// Result to SessionInitializerRequest
    /// </summary>
    public class SessionInitializeOnlineEventResult : CommunicationResult
    {
        public enum OnlineEventInitResult
        {
            NotSet,
            Success,
            OnlineEventNotFound,
            LocalEventNotFound,
            OnlineEventNotFrozen,
            PairsMismatch,
            NotSupportedAction,
            Error
        }

        public const string OnlineEventNotFrozen = "SESSION_NOT_FROZEN";
        public const string OnlineEventNotFound = "SESSION_NOT_FOUND";
        public const string OnlineEventPairMismatch = "SESSION_PAIR_MISMATCH";
        public const string OnlineEventRestartNotSupported = "NOT_SUPPORTED";

        public OnlineEventInitResult InitResult { get; set; }

        /// <summary>
        /// InitResult stays NotSet until this runs, so call it before reading InitResult.
        /// </summary>
        public override (bool Success, string ErrorMessage) ConvertResult(ILoggingService? logger = null)
        {
            var (b, msg) = base.ConvertResult(logger);

            // Only the second entry is matched, and entries past it are ignored; for example, a
            // second entry of SESSION_PAIR_MISMATCH gives PairsMismatch.
            if (Errors.Count >= 2)
            {
                InitResult = Errors[1] switch
                {
                    OnlineEventNotFrozen => OnlineEventInitResult.OnlineEventNotFrozen,
                    OnlineEventNotFound => OnlineEventInitResult.OnlineEventNotFound,
                    OnlineEventPairMismatch => OnlineEventInitResult.PairsMismatch,
                    OnlineEventRestartNotSupported => OnlineEventInitResult.NotSupportedAction,
                    _ => OnlineEventInitResult.Error
                };
            }
            else if (Errors.Any())
            {
                InitResult = OnlineEventInitResult.Error;
            }
            else
            {
                InitResult = OnlineEventInitResult.Success;
            }

            return (b, msg);
        }
    }
}
