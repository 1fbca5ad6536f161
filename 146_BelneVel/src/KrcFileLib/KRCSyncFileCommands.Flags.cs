using System;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Some entries are multi-bit: Modify (0x3) includes Archive (0x1), and Update (0x30) includes
    /// Refresh (0x10). Test them with (flags &amp; Update) == Update.
    /// </summary>
    [Flags]
    public enum CopyFlags
    {
        None = 0x00000000,
        /// <summary>
        /// Copy a file: no further option (the same as <see cref="None"/>).
        /// </summary>
        File = None,
        Archive = 0x00000001,
        Modify = 0x00000003,
        Continue = 0x00000004,
        Recursive = 0x00000008,
        Refresh = 0x00000010,
        Update = 0x00000030,
        OverwriteExist = 0x00000040,
        /// <summary>
        /// Overwrite an existing target: the same as <see cref="OverwriteExist"/>.
        /// </summary>
        Overwrite = OverwriteExist,
        NoDirEntries = 0x00000080,
        JunkDir = 0x00000100,
        ForceBinary = 0x00000200,
        ForceText = 0x00000400,
        NoVersionCheck = 0x00000800,
        OverwriteReadonly = 0x00001000,
        NoKrlAnalysis = 0x00002000
    }

    [Flags]
    public enum DeleteFlags
    {
        None = 0x00000000,
        /// <summary>
        /// Delete only when allowed: the same as <see cref="None"/>.
        /// </summary>
        DeleteNone = None,
        /// <summary>
        /// Delete a file: no further option (the same as <see cref="None"/>).
        /// </summary>
        File = None,
        DeleteAlways = 0x00000001,
        /// <summary>
        /// Same bit as CopyFlags.NoKrlAnalysis.
        /// </summary>
        NoKrlAnalysis = 0x00002000,
    }
}
