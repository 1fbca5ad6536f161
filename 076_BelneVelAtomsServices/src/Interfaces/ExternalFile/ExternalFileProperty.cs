/*
 * Bit flags whose values are powers of two, so they combine; for example, Hidden | ReadOnly is 12.
 */
namespace BelneVel.AtomsServices.Interfaces.ExternalFile
{
    using System;

    [Flags]
    public enum ExternalFileProperty
    {
        None = 0,
        IgnoreFileHistoryOnUpdate = 1,
        IgnoreFileHistoryOnReinstall = 2,
        Hidden = 4,
        ReadOnly = 8,
    }
}
