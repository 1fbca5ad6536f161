using System;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    /// <summary>
    ///     Flags for OperationType.Delete.
    /// </summary>
    [Flags]
    public enum DeleteOperationFlags : ushort
    {
        /// <summary>
        ///     Do not show the dialog during file operations.
        /// </summary>
        Silent = 0x0004,

        /// <summary>
        ///     Do not ask for confirmation, user already confirmed.
        /// </summary>
        NoConfirmation = 0x0010,

        /// <summary>
        ///     Allow an undo operation.
        /// </summary>
        AllowUndo = 0x0040,

        /// <summary>
        ///     The displayed progress dialog only contains an animation and no text.
        /// </summary>
        SimpleProgress = 0x0100,

        /// <summary>
        ///     Suppress error messages.
        /// </summary>
        SuppressError = 0x0400,

        /// <summary>
        ///     Delete even if the files are more than 1 GB
        /// </summary>
        FileTooBigWarning = 0x4000,

        // The shell's flag names (FOF_...) the editors adapter (068) uses for the same values.
        FOF_SILENT = Silent,
        FOF_NOCONFIRMATION = NoConfirmation,
        FOF_WANTNUKEWARNING = FileTooBigWarning
    }
}
