using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.Persistency
{
    // [PRQA deactivate YE3381]
    public enum LoadError
    {
        /// <summary>
        /// The object has been successfully loaded.
        /// </summary>
        None,

        /// <summary>
        /// The data is corrupt.
        /// </summary>
        DataCorrupt,

        /// <summary>
        /// The data is correct but it is from an unsupported version.
        /// </summary>
        InvalidVersion,

        /// <summary>
        /// The data is corrupt but the object has been initialized with default values.
        /// </summary>
        DataCorruptButInitialized
    }
}
