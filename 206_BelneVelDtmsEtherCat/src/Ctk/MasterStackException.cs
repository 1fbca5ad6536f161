/*
 * Exception carrying a master stack error code and whether its message is specialized; the static
 * IsSpocError checks a code against two fixed values.
 */
using System;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class MasterStackException : Exception
    {
        #region Constructors
        /// <summary>
        /// Used by the diagnosis code when no device or diag slave is found; always carries this
        /// fixed code and counts as specialized.
        /// </summary>
        public MasterStackException()
            : base("ERROR: Invalid parameter")
        {// ERROR: Invalid parameter
            this.ErrorCode = 0x9811000B;
            this.MessageIsSpecialized = true;
        }
        public MasterStackException(uint errorCode, string errorMessage, bool messageIsSpecialized)
            : base(errorMessage)
        {
            this.ErrorCode = errorCode;
            this.MessageIsSpecialized = messageIsSpecialized;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Matches exactly two codes; Scan and WriteAliasAddress use it to choose the
        /// ecat_ErrorSpocActive message.
        /// </summary>
        public static bool IsSpocError(uint errorCode)
        {
            return (errorCode == 0x98110188 || errorCode == 0x98110198);
        }
        #endregion

        #region Properties
        public uint ErrorCode { get; private set; }
        public bool MessageIsSpecialized { get; private set; }
        #endregion
    }
}
