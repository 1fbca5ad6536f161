using System;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// Flags, so one item can be, for example, both renamed and changed.
    /// </summary>
    [Flags]
    public enum ModificationType
    {
        None = 0,
        Changed = 0x1,
        Renamed = 0x2,
        Added = 0x4,
        Deleted = 0x8,
        Moved = 0x10,
        Unknown = 0x20,
        Unchanged = 0x40,
        Removed = Deleted,
        LocallyDeleted = Deleted,
        // Names of the editors adapter (068): a changed file, a file whose type changed, a module of which only
        // the data file is there.
        Modified = Changed,
        TypeChanged = 0x80,
        OnlyDat = 0x100,
    }
}
