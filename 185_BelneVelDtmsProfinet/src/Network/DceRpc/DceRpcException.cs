using System;
using System.Globalization;

namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    /// <summary>
    /// Composes an exception to denote a DCE/RPC protocol issue.
    /// </summary>
    public class DceRpcException : Exception
    {
        #region Fields

        /// <summary>
        /// Holds the related DCE/RPC error code.
        /// </summary>
        public DceRpcErrorCode ErrorCode { get; private set; }

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="DceRpcException"/> class.
        /// </summary>
        /// <param name="errorCode">The <see cref="DceRpcErrorCode"/> to create an exception for.</param>
        internal DceRpcException(DceRpcErrorCode errorCode) : base(GetMessage(errorCode))
        {
            // The error code is kept as well as the message, so callers can tell fault codes apart
            // without parsing text.
            ErrorCode = errorCode;
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Returns a message based on the specified error code.
        /// </summary>
        /// <param name="errorCode">The <see cref="DceRpcErrorCode"/> the message should be based on.</param>
        /// <returns>Corresponding error message.</returns>
        private static string GetMessage(DceRpcErrorCode errorCode)
        {
            // Only OutOfMemory has its own text; every other code is shown as eight hex digits,
            // for example 0x1C010003 as "1C010003".
            switch (errorCode)
            {
                case DceRpcErrorCode.OutOfMemory:
                    return "The remote device has run out of memory.";

                default:
                    return string.Format(CultureInfo.InvariantCulture, "Unhandeled error {0:X8} has occured on remote device.", (uint)errorCode);
            }
        }

        #endregion Private Methods
    }
}
