/*
 * Exception raised for invalid bus configuration data; its message, which may be null or empty, is
 * wrapped in a MessageInfo for LocalizableException.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure
{
    using CoreUtil.Attributes;
    using CoreUtil.ExceptionHandling;

    internal class SafetyBusconfigException : LocalizableException
    {
        #region Constructors

        public SafetyBusconfigException([CanBeNull][CanBeEmpty]string message)
            : base(new MessageInfo { Message = message })
        {
        }

        #endregion Constructors
    }
}
