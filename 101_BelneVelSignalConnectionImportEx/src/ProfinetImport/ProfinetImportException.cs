/*
 * Exception type with only a message, thrown by the Profinet import filter when validating or
 * creating devices fails.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.ProfinetImport
{
    using System;

    class ProfinetImportException : Exception
    {
        #region Public Constructors

        internal ProfinetImportException(string message)
            : base(message)
        {
        }
        #endregion Public Constructors
    }
}
