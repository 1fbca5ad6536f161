using System;

namespace BelneVel.Diff.DataContracts
{
    /// <summary>
    /// Type of the progress to show.
    /// </summary>
    [Flags]
    public enum ProgressTypes
    {
        /// <summary>
        /// Application type enumeration.
        /// </summary>
        Application = 1,

        /// <summary>
        /// Dialog type enumeration.
        /// </summary>
        Dialog = Application << 1,
    }
}
