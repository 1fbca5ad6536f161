/*
 * Describes a version by major, minor and text, ordered via IComparable.
 */
using System;

namespace BelneVel.Dtms.Common.Profinet.CompatibilityVersion
{
    public interface IProfinetVersion : IComparable<IProfinetVersion>
    {
        int Major { get; }
        int Minor { get; }
        string Version { get; }
    }
}
