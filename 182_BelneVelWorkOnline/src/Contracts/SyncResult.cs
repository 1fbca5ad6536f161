/*
 * Outcome of a synchronization. Success is one shared instance, while an error result carries a
 * code and a message, given directly or taken from a SynchronizationException.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public class SyncResult
    {
        private static SyncResult success = new SyncResult(SyncResultType.Success);
        public SyncResult(string errorCode, string error) : this(SyncResultType.Error)
        {
            ErrorCode = errorCode;
            Error = error;
        }

        public SyncResult(SyncResultType resultType)
        {
            ResultType = resultType;
        }

        public SyncResult(SynchronizationException synchronizationException)
            : this(synchronizationException.ErrorCode, synchronizationException.Message)
        {
        }

        /// <summary>
        /// Success is a single shared instance with public setters, so a change made through it is
        /// seen by every holder.
        /// </summary>
        public static SyncResult Success { get { return success; } }
        public string Error { get; set; }
        public SyncResultType ResultType { get; set; }

        internal string ErrorCode { get; set; }
    }
}
